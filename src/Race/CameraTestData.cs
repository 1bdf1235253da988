/*
 * Holds camera tuning values in a plain record with no logic, read and written directly by other
 * code. It covers field-of-view bounds, drift speeds, _forwardCount, where the camera prefab is
 * placed and rotated, per-axis speed and size values for the shake, fly and hit groups, and _far
 * and _lerpSpeed. Every field is public and stays zero until set.
 */
namespace Race {
  public class CameraTestData {
    public float _return_acc_cd;
    public float _acc_unstop;
    public float _acc_nos;
    public float _min_fov;
    public float _max_normal_fov;
    public float _max_fov;

    public float _driftSpeed;
    public float _notDriftSpeed;
    public int _forwardCount;
    public UnityEngine.Vector3 _camera_prefab_pos;
    public UnityEngine.Vector3 _camera_prefab_rot;

    //Shake
    public float _shake_speed_x;
    public float _shake_speed_y;
    public float _shake_speed_z;

    public float _shake_size_x;
    public float _shake_size_y;
    public float _shake_size_z;

    //Fly
    public float _fly_time;
    public float _fly_speed_x;
    public float _fly_speed_y;
    public float _fly_speed_z;

    public float _fly_size_x;
    public float _fly_size_y;
    public float _fly_size_z;

    //Hit
    public float _hit_time;
    public float _hit_speed_x;
    public float _hit_speed_y;
    public float _hit_speed_z;

    public float _hit_size_x;
    public float _hit_size_y;
    public float _hit_size_z;

    public float _far;

    public float _lerpSpeed;
  }
}
