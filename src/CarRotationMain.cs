/*
 * Spins a car transform about its local Y axis by 0.75 degrees per update call; update skips the
 * turn while no car is set, and changeCar swaps the target.
 */
using UnityEngine;

public class CarRotationMain
{
    private Transform _car;
    public bool _isCanTouch = false;
    private float _speed = 0.75f;
    private float _currentY = 0;

    public CarRotationMain()
    {
    }

    public CarRotationMain(Transform car)
    {
        _car = car;
    }

    public void update()
    {
        if (_car != null)
        {
            setCarRotation();
        }
    }

    public void changeCar(Transform car)
    {
        _car = car;
    }

    public void setCarRotation()
    {
        _currentY += _speed;
        _car.localRotation = Quaternion.Euler(new Vector3(0, -_currentY, 0));
    }
}
