/*
 * Exposes race test settings in the Inspector and pushes edits to the rest of the game through
 * NotificationCenter. Start fills the fields from a TestData received as message 405 and posts the
 * lap count as 403. Each frame checkUpdate compares the fields with that TestData. On a difference
 * it writes the changes into it and posts it as 401, with the suspension value as 408, and it
 * reposts the lap count as 403 when the lap count changes.
 */
using UnityEngine;
using Race;

/// <summary>
/// just for test config
/// </summary>
public class RaceConfig : MonoBehaviour
{
    public float _operationPerformance = 1;
    public float _maxSpeed = 1;
    public float _maxAcc = 1;
    public float _nosPerformance = 1;
    public float _accRatio;
    public float _turnRatio;
    public float _driftRatio;
    public float _collisionRatio;
    public float _maxSpeedNosBase_x0;
    public float _maxAccNosBase_p0;
    public int _lap = 5;
    public float _suspParam;

    private TestData _tem_data;
    /// <summary>
    /// Float copy of _lap, used only to detect a change of the lap count.
    /// </summary>
    private float _tem_lap = 1;

    // Use this for initialization
    void Start()
    {
        _tem_lap = _lap;
        _tem_data = new TestData();
        TestData _testData = NotificationCenter.getInstance().recvMessage(405) as TestData;
        _collisionRatio = _testData._collisionRatio;
        _maxSpeed = _testData._maxSpeed;
        _maxAcc = _testData._maxAcc;
        _nosPerformance = _testData._nosPerformance;
        _operationPerformance = _testData._operationPerformance;
        _maxSpeedNosBase_x0 = _testData._maxSpeedNosBase;
        _maxAccNosBase_p0 = _testData._maxAccNosBase;
        _accRatio = _testData._accRatio;
        _turnRatio = _testData._turnRatio;
        _driftRatio = _testData._driftRatio;
        _collisionRatio = _testData._collisionRatio;
        _suspParam = _testData._suspParam;

        // From here _tem_data refers to the received TestData, so the later comparisons and writes
        // work on that object, and the TestData created above is dropped.
        _tem_data = _testData;

        NotificationCenter.getInstance().postMessage(403, _lap);
    }

    // Update is called once per frame
    void Update()
    {
        checkUpdate();
    }

    private void checkUpdate()
    {
        // float.Equals is exact like ==, except that NaN equals NaN, so a NaN field does not cause
        // a post every frame.
        bool result = true && _operationPerformance.Equals(_tem_data._operationPerformance) &&
             _maxSpeed.Equals(_tem_data._maxSpeed) &&
             _maxAcc.Equals(_tem_data._maxAcc) &&
             _nosPerformance.Equals(_tem_data._nosPerformance) &&
             _accRatio.Equals(_tem_data._accRatio) &&
             _turnRatio.Equals(_tem_data._turnRatio) &&
             _driftRatio.Equals(_tem_data._driftRatio) &&
             _collisionRatio.Equals(_tem_data._collisionRatio) &&
             _maxSpeedNosBase_x0.Equals(_tem_data._maxSpeedNosBase) &&
             _maxAccNosBase_p0.Equals(_tem_data._maxAccNosBase) &&
             _suspParam.Equals(_tem_data._suspParam);

        if (!result)
        {
            _tem_data._operationPerformance = _operationPerformance;
            _tem_data._maxSpeed = _maxSpeed;
            _tem_data._maxAcc = _maxAcc;
            _tem_data._nosPerformance = _nosPerformance;
            _tem_data._accRatio = _accRatio;
            _tem_data._turnRatio = _turnRatio;
            _tem_data._driftRatio = _driftRatio;
            _tem_data._collisionRatio = _collisionRatio;
            _tem_data._maxSpeedNosBase = _maxSpeedNosBase_x0;
            _tem_data._maxAccNosBase = _maxAccNosBase_p0;
            _tem_data._suspParam = _suspParam;
            NotificationCenter.getInstance().postMessage(401, _tem_data);
            // _suspParam is also sent alone as 408 whenever any setting changes, not only when it
            // changes itself.
            NotificationCenter.getInstance().postMessage(408, _suspParam);
        }

        if (_lap != _tem_lap)
        {
            _tem_lap = _lap;
            NotificationCenter.getInstance().postMessage(403, _lap);
        }
    }
}
