/*
 * Times how long a simulated car takes to reach _rate of its top speed after a click, logging the
 * time and speed each frame. onClick clears the editor console through reflection and resets the
 * state. Update then runs count until the target is reached.
 */
using UnityEngine;
using System;
using System.Reflection;

public class CarTest : MonoBehaviour
{
    public float _speedMax = 40;
    private bool _start;
    public float _accMax = 10;
    private float _currentSpeed;
    private float _time;
    public float _rate = 0.9f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_start)
            count();
    }

    public void onClick()
    {
        if (!_start)
        {

            // Outside the editor this lookup gives null, so the console clear is skipped.
            Type t = Type.GetType("UnityEditorInternal.LogEntries,UnityEditor.dll");
            if (t != null)
            {
                MethodInfo method = t.GetMethod("Clear", BindingFlags.Static | BindingFlags.Public);
                if (method != null)
                    method.Invoke(null, null);
            }

            _start = true;
            _time = 0;
            _currentSpeed = 0;
        }
    }

    void count()
    {
        if (_start)
        {
            _time += Time.deltaTime;
            if (_currentSpeed >= _speedMax * _rate)
            {
                string information = string.Format("达到{0}所用的时间:{1}", _speedMax * _rate, _time);
                Debug.Log(information);
                _start = false;
            }
            else
            {
                Debug.Log("当前所用的时间：" + _time);

                // The gain shrinks in a straight line as speed nears _speedMax. With the defaults,
                // at speed 20 the gain is (1-20/40)*10 = 5 per second, so the target of 36 is
                // approached ever more slowly.
                _currentSpeed += (1 - _currentSpeed / _speedMax) * _accMax * Time.deltaTime;

                Debug.Log("当前的速度：" + _currentSpeed);
            }
        }

    }
}
