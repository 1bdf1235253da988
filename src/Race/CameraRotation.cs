/*
 * Turns input into camera moves around the car: a mouse or one-finger drag rotates the camera
 * node, and a two-finger pinch moves the node along its local z. All of it runs in rotation,
 * called from fixedUpdate; onUpdate does nothing. setCameraNode and setCamera must be called
 * first, since rotation uses the node and the camera, and setCamera caches the UI root's screen
 * depth used when casting presses. Drag angles and the z range are clamped to static limits that
 * CameraManager rewrites.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Race
{
    public class CameraRotation
    {

        private Transform _rotationObj;
        private Transform _carmeraNode;
        private bool _isTouch = false;
        private Vector2 _pos;
        private Vector2 _lastPos;
        private float _distance = 0;
        private bool _isTwoTouch = false;
        public Camera _camera;
        private Vector3 _screenPos;

        /// <summary>
        /// Touch bounds as fractions of the screen size; of these, IsInArea reads only _touchMaxY.
        /// </summary>
        private float _touchMinX = 0.25f;
        private float _touchMaxX = 0.75f;
        private float _touchMinY = 0.25f;
        private float _touchMaxY = 0.85f;

        private Vector3 _currentVec = new Vector3(0.21f, 1.8f, 1.88f);
        /// <summary>
        /// Accumulated drag angles in degrees: x becomes the node's yaw and y its pitch.
        /// </summary>
        private Vector3 _currentNodeVec = new Vector3(0, 0, 0);
        private float _speed = 100;
        private float _speedX = 100;
        private float _speedY = 100;

        public CameraRotation(Transform camera)
        {
            _rotationObj = camera;
        }
        Vector3 vec;
        Vector3 vec1;
        public static float _minX = -60;
        public static float _maxX = 10;
        public static float _minY = -20;
        public static float _maxY = 50;
		public static float _minZ = -3.11f;
		public static float _maxZ = -1.91f;

		public void setCameraNode(Transform node)
        {
            _carmeraNode = node;
        }
        
        public void setCamera(Camera camera)
        {
            _camera = camera;
            // The z of this point is the UI root's distance in front of the camera; pressed screen
            // points are turned into world points at that depth.
            _screenPos = _camera.WorldToScreenPoint(Singleton<ViewManager>.Instance._UIRoot2D.position);
        }

        public void fixedUpdate()
        {
            rotation(Time.deltaTime);
        }

        public void setCurrentVec(Vector3 vec)
        {
            _currentVec = vec;
        }

        public void setMask()
        {
            _touchMinY = 0.25f;
            _touchMaxY = 0.75f;
            _touchMaxX = 1f;
        }

        public void resetMask()
        {
            _touchMinY = 0.25f;
            _touchMaxY = 0.75f;
            _touchMaxX = 0.75f;
        }

        public void onUpdate()
        {
        }

        public void rotation(float deltaTime)
        {
            // A press that begins over a UI element while no drag is running ends the whole step
            // early, pinch handling included.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (!_isTouch && EventSystem.current.IsPointerOverGameObject())
                {
                    return;
                }
            }
            // The editor reads the mouse; devices read the first touch, and only while exactly one
            // finger is down.
            if (Application.isEditor)
            {
                if (Input.GetMouseButtonDown(0) && IsInArea(Input.mousePosition))
                {
                    vec = Input.mousePosition;
                    vec.z = _screenPos.z;
                    RaycastHit hit;
                    // The ray runs from the camera through the pressed point, up to 100 units,
                    // against the car layer mask; a press that hits the car does not start a drag.
                    if (!Physics.Raycast(_camera.transform.position, _camera.ScreenToWorldPoint(vec) - _camera.transform.position, out hit, 100, LayerManager.MASK_CAR))
                    {
                        _lastPos = _pos = Input.mousePosition;
                        _distance = 0;
                        _isTouch = true;
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (IsInArea(Input.mousePosition))
                    {
                        _pos = Input.mousePosition;
                    }
                    _isTouch = false;
                }

                if (_isTouch)
                {
                    _pos = Input.mousePosition;
                    one();
                }
            }

            else
            {
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (IsInArea(Input.GetTouch(0).position))
                        {
                            vec1 = Input.GetTouch(0).position;
                            vec1.z = _screenPos.z;
                            RaycastHit hit;
                            if (!Physics.Raycast(_camera.transform.position, _camera.ScreenToWorldPoint(vec1) - _camera.transform.position, out hit, 100, LayerManager.MASK_CAR))
                            {
                                _lastPos = _pos = Input.GetTouch(0).position;
                                _isTouch = true;
                            }
                        }
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        if (IsInArea(Input.GetTouch(0).position))
                        {
                            _pos = Input.GetTouch(0).position;
                        }
                        _isTouch = false;
                    }

                    if (_isTouch)
                    {
                        _pos = Input.GetTouch(0).position;
                        one();
                    }
                }
            }

            // Pinch: when either finger touches down, the current spread becomes the baseline, so
            // that step adds no movement from the spread.
            if (Input.touchCount == 2)
            {
                Vector2 touch0 = Input.GetTouch(0).position;
                Vector2 touch1 = Input.GetTouch(1).position;

                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    _isTwoTouch = true;
                    _distance = Mathf.Abs(Vector2.Distance(touch0, touch1));
                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    _isTwoTouch = false;
                }

                // delta is the change in finger spread since the last step, because _distance is
                // updated at the end. Spreading by 16 pixels gives -16/8 = -2, so the target is z
                // - 2 clamped to [_minZ, _maxZ]; pinching by 14 gives +2.
                var currentMagnitude = Mathf.Abs(Vector2.Distance(touch0, touch1));
                var delta = Mathf.Abs(currentMagnitude) - Mathf.Abs(_distance);
                var currentvalue = 0f;
                float _currentRefvalue = 0;
                var SmoothTime = _speedY;
                if (delta >= 0)
                {
                    currentvalue = -delta / 8f;
                    SmoothTime = 0.15f;
                }
                else
                {
                    SmoothTime = 0.10f;
                    currentvalue = -delta / 7f;
                }
                // The velocity passed to SmoothDamp starts at 0 every step, so each step moves the
                // node only part of the way toward the clamped target, with smoothing times of
                // 0.15 s when spreading and 0.10 s when pinching.
                _carmeraNode.localPosition = new Vector3(_carmeraNode.localPosition.x, _carmeraNode.localPosition.y, Mathf.SmoothDamp(_carmeraNode.localPosition.z, Mathf.Clamp(_carmeraNode.localPosition.z + currentvalue, _minZ, _maxZ), ref _currentRefvalue, SmoothTime));

                _distance = Mathf.Abs(Vector2.Distance(touch0, touch1));
            }
        }

        /// <summary>
        /// Only the top bound is tested: with _touchMaxY at 0.85 on a 1080-pixel-high screen,
        /// points with y up to 918, measured from the bottom, pass.
        /// </summary>
        private bool IsInArea(Vector3 vec)
        {
            if (vec.y > Screen.height * _touchMaxY)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads Input.mousePosition itself, replacing the _pos the caller just set. Only the
        /// direction of movement matters: each axis is clamped to [-1, 1], so a move of one pixel
        /// and one of 30 pixels turn the same. With _speedX 100 and a 0.02 s step, a rightward drag
        /// lowers x by 2 degrees, which is then clamped to [_minX, _maxX].
        /// </summary>
        private void one()
        {
            if (_isTouch)
            {
                _pos = Input.mousePosition;
                var dx = -(_lastPos.x - _pos.x)/2;
                var dy = -(_lastPos.y - _pos.y)/2;
                if (dx == 0 && dy == 0)
                {
                    return;
                }
                Vector2 d0 = _pos - _lastPos;
                var dirx = Mathf.Clamp(d0.x, -1, 1);
                var diry = Mathf.Clamp((_pos - _lastPos).y, -1, 1);

                _currentNodeVec.x -= dirx * Time.deltaTime * _speedX;
                _currentNodeVec.y -= diry * Time.deltaTime * _speedY;
                _currentNodeVec.x = Mathf.Clamp(_currentNodeVec.x, _minX, _maxX);
                _currentNodeVec.y = Mathf.Clamp(_currentNodeVec.y, _minY, _maxY);
                // Sets the world rotation, with pitch from the negated y and yaw from the negated
                // x.
                _carmeraNode.rotation = Quaternion.Euler(new Vector3(-_currentNodeVec.y, -_currentNodeVec.x, 0));
                
                _lastPos = _pos;
            }
        }
    }
}
