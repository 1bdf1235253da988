/*
 * Animates a car model's wheels. The constructor looks up four steering pivots and their inner
 * "wheel" children by fixed paths under the given transform, and takes the wheel radius from the
 * front-left mesh. wheelUpdate eases the yaw of the two front pivots toward ±15 degrees, back
 * toward zero, or to the mirrored body angle during a drift. rollWheel spins all four inner wheels
 * by the distance covered this frame.
 */
using UnityEngine;

public class CarWheel {
	private Transform _wheel_rot_FL;
	private Transform _wheel_rot_FR;
	private Transform _wheel_rot_BL;
	private Transform _wheel_rot_BR;

	private Transform _wheel_roll_FL;
	private Transform _wheel_roll_FR;
	private Transform _wheel_roll_BL;
	private Transform _wheel_roll_BR;
	/// <summary>  轮胎动画中。累计时间  </summary>
	private float _rotateTime;
	/// <summary>  漂移中的车轮角度</summary>
	private float _rotateAngle;

	private float _nonRotateTime;
	/// <summary>
	/// Placeholder only; the constructor overwrites it with half the front-left wheel mesh height.
	/// </summary>
	private float _wheel_radius = 0.15f;
	/// <summary>  轮胎角度  </summary>
	private Vector3 _wheelEuler = Vector3.zero;
	public float angle;
	public CarWheel(Transform car) {
		_wheel_rot_FL = car.FindChild("model/Anim/Parts/WheelFL");
		_wheel_rot_FR = car.FindChild("model/Anim/Parts/WheelFR");
		_wheel_rot_BL = car.FindChild("model/Anim/Parts/WheelBL");
		_wheel_rot_BR = car.FindChild("model/Anim/Parts/WheelBR");
		_wheel_roll_FL = car.FindChild("model/Anim/Parts/WheelFL/wheel");
		_wheel_roll_FR = car.FindChild("model/Anim/Parts/WheelFR/wheel");
		_wheel_roll_BL = car.FindChild("model/Anim/Parts/WheelBL/wheel");
		_wheel_roll_BR = car.FindChild("model/Anim/Parts/WheelBR/wheel");
		// Radius is half the mesh bounds height. For example, a bounds height of 0.6 gives 0.3,
		// which rollWheel then divides by.
		_wheel_radius = _wheel_rot_FL.Find("wheel").GetComponent<MeshFilter>().mesh.bounds.size.y / 2;
	}
	public void wheelUpdate(float dir, float curCarSpeed, bool isDrift, float carAngleY, float deltaTime) {
		// During a drift the wheel yaw is the negated body yaw. It is also stored in _rotateAngle,
		// so that when steering stops the wheels ease back to zero from this angle. Both timers
		// restart.
		if (isDrift) {
			_wheelEuler.y = -carAngleY;
			_rotateAngle = _wheelEuler.y; //漂移开始的车轮角度
			_nonRotateTime = 0f;
			_rotateTime = 0f;
		} else if (dir != 0) {
			_rotateTime += deltaTime;
			if (dir > 0) { //右转
				// The start value is the current yaw and t = _rotateTime/2 keeps growing, so the
				// yaw converges on 15 and reaches it once 2 s of continuous steering have passed.
				// For example, after 1 s t is 0.5.
				_wheelEuler.y = Mathf.Lerp(_wheelEuler.y, 15, _rotateTime / 2);
			}
			if (dir < 0) { //左转
				_wheelEuler.y = Mathf.Lerp(_wheelEuler.y, -15, _rotateTime / 2);
			}
			_rotateAngle = _wheelEuler.y;
			_nonRotateTime = 0f;
		} else {
			_nonRotateTime += deltaTime;
			// Unlike the steering branch, the start value is the fixed _rotateAngle, so the return
			// to zero is linear over 1 s. For example, _rotateAngle 15 after 0.5 s gives 7.5.
			_wheelEuler.y = Mathf.Lerp(_rotateAngle, 0, _nonRotateTime);
			_rotateTime = 0;
		}
		//轮胎整体自转
		_wheel_rot_FL.localEulerAngles = _wheelEuler;
		Vector3 temp_euler_FR = _wheelEuler;
		// The right front pivot gets the same yaw plus a 180 degree roll about z, so it sits
		// mirrored relative to the left one.
		temp_euler_FR.z = 180;
		_wheel_rot_FR.localEulerAngles = temp_euler_FR;
	}

	public void rollWheel(float speed, float deltaTime) {
		// Converts distance to a turn in degrees: (speed/10)*dt is the arc length and dividing by
		// the radius gives radians. For example, speed 30, dt 0.02 and radius 0.3 give 0.2 rad,
		// about 11.46 degrees. The public field keeps the last value.
		angle = speed/10 * deltaTime / _wheel_radius * Mathf.Rad2Deg;
		_wheel_roll_FL.Rotate(Vector3.right * angle);
		// Right-side wheels turn by the negated angle because their pivots are mirrored, so both
		// sides appear to roll the same way.
		_wheel_roll_FR.Rotate(Vector3.right * angle * -1.0f);

		_wheel_roll_BL.Rotate(Vector3.right * angle);
		_wheel_roll_BR.Rotate(Vector3.right * angle * -1.0f);
	}
}
