/*
 * Watches a large set of camera tuning values exposed in the Inspector and broadcasts them
 * whenever any of them changes. Each public field has a private _tem_ mirror holding the value
 * last seen. Every frame UpdataCameraData compares all pairs, and on any difference it copies the
 * current values into the mirrors, packs them into a CameraTestData and posts it through
 * NotificationCenter as message 406. Only the mirrors carry state between frames, and nothing is
 * read back from the receivers.
 */
using UnityEngine;
using Race;
public class CameraTest : MonoBehaviour
{
    /// <summary>
    /// Inspector-edited values. Changing any of them at runtime triggers one post of the whole set
    /// on the next frame.
    /// </summary>
    public Vector3 _camera_prefab_pos;
    public Vector3 _camera_prefab_rot;

    public float _shake_speed_x;
    public float _shake_speed_y;
    public float _shake_speed_z;

   public float _shake_size_x;
   public float _shake_size_y;
   public float _shake_size_z;


   public float _fly_time;

    public float _fly_speed_x;
    public float _fly_speed_y;
    public float _fly_speed_z;

   public float _fly_size_x;
   public float _fly_size_y;
   public float _fly_size_z;

    public float _hit_time;
    public float _hit_speed_x;
    public float _hit_speed_y;
    public float _hit_speed_z;

   public float _hit_size_x;
   public float _hit_size_y;
   public float _hit_size_z;

    public float _farTest;
    public float _lerpSpeedTest;

    /// <summary>
    /// These defaults apply when the component is first added; values saved in a scene replace
    /// them.
    /// </summary>
    public float _return_acc_cd = 1f; 
    public float _acc_unstop = 1f; 
    public float _acc_nos = 0.2f;
    public float _min_fov = 45f;
    public float _max_normal_fov = 60f;
    public float _max_fov = 80f;
    public float _angle_max = 10;

    public float _lerpSpeed = 10f;
    public float _maxSpeed = 0.05f;
    public float _notDriftSpeed = 2;
    public float _driftSpeed = 5;
    public int _forwardCount = 3;

    /// <summary>
    /// Mirrors of the public fields, compared against them each frame to detect edits.
    /// </summary>
    private float _tem_return_acc_cd;
    private float _tem_acc_unstop;
    private float _tem_acc_nos;
    private float _tem_min_fov;
    private float _tem_max_normal_fov;
    private float _tem_max_fov;
    /// <summary>
    /// These initializers matter only where Start does not overwrite them. _tem_driftSpeed keeps
    /// its 2, so with the default _driftSpeed of 5 the first Update already sees a difference and
    /// posts.
    /// </summary>
    private float _tem_lerpSpeed = 10f;
    private float _tem_maxSpeed = 0.05f;
    private float _tem_notDriftSpeed = 4;
    private float _tem_driftSpeed = 2;
    private int _tem__forwardCount = 3;
    private float _tem_angle_max;



    /// <summary>
    /// Start copies the position and rotation mirrors but not the shake, fly and hit mirrors below,
    /// which begin at zero. Any non-zero Inspector value among them also causes a post on the first
    /// frame.
    /// </summary>
    private Vector3 _tem_camera_prefab_pos; 
    private Vector3 _tem_camera_prefab_rot; 

    private float _tem_shake_speed_x;
    private float _tem_shake_speed_y;
    private float _tem_shake_speed_z;

   private float _tem_shake_size_x;
   private float _tem_shake_size_y;
   private float _tem_shake_size_z;

   private float _tem_fly_time;

    private float _tem_fly_speed_x;
    private float _tem_fly_speed_y;
    private float _tem_fly_speed_z;

   private float _tem_fly_size_x;
   private float _tem_fly_size_y;
   private float _tem_fly_size_z;

    private float _tem_hit_time;

    private float _tem_hit_speed_x;
    private float _tem_hit_speed_y;
    private float _tem_hit_speed_z;

   private float _tem_hit_size_x;
   private float _tem_hit_size_y;
   private float _tem_hit_size_z;

    private float _tem_maxLerp;
    private float _tem_far;

    // Use this for initialization
    void Start()
    {
        // Seeds the mirrors so that unchanged values do not register as edits; only the fields
        // listed here are seeded.
        _tem_return_acc_cd = _return_acc_cd;
        _tem_acc_unstop = _acc_unstop;
        _tem_acc_nos = _acc_nos;
        _tem_min_fov = _min_fov;
        _tem_max_normal_fov = _max_normal_fov;
        _tem_max_fov = _max_fov;
        _tem_angle_max = _angle_max;
        _tem_lerpSpeed = _lerpSpeed;
        _tem_maxSpeed = _maxSpeed;
        _tem_notDriftSpeed = _notDriftSpeed;
        _tem__forwardCount = _forwardCount;
                 

        _tem_camera_prefab_pos = _camera_prefab_pos;
        _tem_camera_prefab_rot = _camera_prefab_rot;
                

        // The far and lerp test values are seeded as well, so they start out unchanged.
        _tem_far = _farTest;
        _tem_maxLerp = _lerpSpeedTest;

    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame; the Inspector raises no event, so this comparison is how edits are
        // noticed.
        UpdataCameraData();
    }

    private void UpdataCameraData()
    {

        // One combined equality test over every public/mirror pair; any single difference makes
        // result false. The leading true has no effect on the outcome.
        bool result = true && _tem_return_acc_cd == _return_acc_cd
                          && _tem_acc_unstop == _acc_unstop
                          && _tem_acc_nos == _acc_nos
                          && _tem_min_fov == _min_fov
                          && _tem_max_normal_fov == _max_normal_fov
                          && _tem_max_fov == _max_fov
                          && _tem_angle_max == _angle_max
                          && _tem_lerpSpeed == _lerpSpeed
                          && _tem_maxSpeed == _maxSpeed
                          && _tem_notDriftSpeed == _notDriftSpeed
                          && _tem_driftSpeed == _driftSpeed
                          && _tem__forwardCount == _forwardCount

                          && _tem_camera_prefab_pos == _camera_prefab_pos
                          && _tem_camera_prefab_rot == _camera_prefab_rot
                          
                          && _tem_shake_speed_x == _shake_speed_x
                          && _tem_shake_speed_y == _shake_speed_y
                          && _tem_shake_speed_z == _shake_speed_z

                          && _tem_shake_size_x == _shake_size_x
                          && _tem_shake_size_y == _shake_size_y
                          && _tem_shake_size_z == _shake_size_z

                          && _tem_fly_speed_x == _fly_speed_x
                          && _tem_fly_speed_y == _fly_speed_y
                          && _tem_fly_speed_z == _fly_speed_z

                          && _tem_fly_size_x == _fly_size_x
                          && _tem_fly_size_y == _fly_size_y
                          && _tem_fly_size_z == _fly_size_z

                          && _tem_hit_speed_x == _hit_speed_x
                          && _tem_hit_speed_y == _hit_speed_y
                          && _tem_hit_speed_z == _hit_speed_z

                          && _tem_hit_size_x == _hit_size_x
                          && _tem_hit_size_y == _hit_size_y
                          && _tem_hit_size_z == _hit_size_z
                          
                          && _tem_fly_time == _fly_time
                          && _tem_hit_time == _hit_time
                          
                          && _tem_far == _farTest
                          && _tem_maxLerp == _lerpSpeedTest;

        if (!result)
        {

            // Refresh every mirror first, so the same edit is posted once and not again on the
            // following frames.
            _tem_return_acc_cd = _return_acc_cd;
            _tem_acc_unstop = _acc_unstop;
            _tem_acc_nos = _acc_nos;
            _tem_min_fov = _min_fov;
            _tem_max_normal_fov = _max_normal_fov;
            _tem_max_fov = _max_fov;
            _tem_angle_max = _angle_max;
            _tem_lerpSpeed = _lerpSpeed;
            _tem_maxSpeed = _maxSpeed;
            _tem_notDriftSpeed = _notDriftSpeed;
            _tem_driftSpeed = _driftSpeed;
            _tem__forwardCount = _forwardCount;

            // Unity's Vector3 == treats vectors within a tiny tolerance as equal, so a very small
            // nudge to the prefab position or rotation may go unnoticed by the check.
            _tem_camera_prefab_pos = _camera_prefab_pos;
            _tem_camera_prefab_rot = _camera_prefab_rot;

            _tem_shake_speed_x = _shake_speed_x;
            _tem_shake_speed_y = _shake_speed_y;
            _tem_shake_speed_z = _shake_speed_z;

            _tem_shake_size_x = _shake_size_x;
            _tem_shake_size_y = _shake_size_y;
            _tem_shake_size_z = _shake_size_z;

            _tem_fly_speed_x = _fly_speed_x;
            _tem_fly_speed_y = _fly_speed_y;
            _tem_fly_speed_z = _fly_speed_z;

            _tem_fly_size_x = _fly_size_x;
            _tem_fly_size_y = _fly_size_y;
            _tem_fly_size_z = _fly_size_z;

            _tem_hit_speed_x = _hit_speed_x;
            _tem_hit_speed_y = _hit_speed_y;
            _tem_hit_speed_z = _hit_speed_z;

            _tem_hit_size_x = _hit_size_x;
            _tem_hit_size_y = _hit_size_y;
            _tem_hit_size_z = _hit_size_z;


            // The fly and hit durations are compared too, so changing only a time also posts.
            _tem_fly_time = _fly_time;
            _tem_hit_time = _hit_time;


            _tem_maxLerp = _lerpSpeedTest;
            _tem_far = _farTest;


            /// update data
            CameraTestData _data = new CameraTestData();
            /// 非动态数据
            _data._return_acc_cd = _return_acc_cd;
            // A fresh CameraTestData is filled on every change with all values, not just the
            // edited ones. _angle_max, _lerpSpeed and _maxSpeed take part in the check but are not
            // copied into it.
            _data._acc_nos = _acc_nos;
            _data._acc_unstop = _acc_unstop;
            _data._min_fov = _min_fov;
            _data._max_normal_fov = _max_normal_fov;
            _data._max_fov = _max_fov;
            _data._notDriftSpeed = _notDriftSpeed;
            _data._driftSpeed = _driftSpeed;
            _data._forwardCount = _forwardCount;

            /// 相机动态数据
            _data._camera_prefab_pos = _camera_prefab_pos;
            _data._camera_prefab_rot = _camera_prefab_rot;


            _data._shake_speed_x = _shake_speed_x;
            _data._shake_speed_y = _shake_speed_y;
            _data._shake_speed_z = _shake_speed_z;
        
            _data._shake_size_x = _shake_size_x;
            _data._shake_size_y = _shake_size_y;
            _data._shake_size_z = _shake_size_z;

            _data._fly_time = _fly_time;

            _data._fly_speed_x = _fly_speed_x;
            _data._fly_speed_y = _fly_speed_y;
            _data._fly_speed_z = _fly_speed_z;


            _data._fly_size_x = _fly_size_x;
            _data._fly_size_y = _fly_size_y;
            _data._fly_size_z = _fly_size_z;

        
            _data._hit_time = _hit_time;

            _data._hit_speed_x = _hit_speed_x;
            _data._hit_speed_y = _hit_speed_y;
            _data._hit_speed_z = _hit_speed_z;

            _data._hit_size_x = _hit_size_x;
            _data._hit_size_y = _hit_size_y;
            _data._hit_size_z = _hit_size_z;

            // The payload's _far and _lerpSpeed come from the test fields, so this component's own
            // _lerpSpeed does not reach receivers under that name.
            _data._far = _farTest;
            _data._lerpSpeed = _lerpSpeedTest;

            // Message 406 carries the CameraTestData built just above; each post gets its own new
            // instance.
            NotificationCenter.getInstance().postMessage(406, _data);
        }
    }
}
