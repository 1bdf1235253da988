/*
 * Spins a car model about its Y axis from horizontal drags that begin on the car. setCamera must
 * run before the first update, because the press raycast uses the camera and the stored UI-root
 * depth. Each update reads touch input, and also mouse input in the editor, into _pos. It turns
 * the horizontal change since _lastPos into a speed, adds speed times delta time to the Y angle,
 * and keeps _pos as the next _lastPos. After release the speed decays toward zero, so the car
 * coasts to a stop.
 */
using UnityEngine;
namespace Race
{
    public class GarageRotation
    {
        private float _maxSpeed = 50f;
        private float _addSpeed = 50f;
        private float _subtractSpeed = 0.5f;
        private Transform _rotationObj;
        /// <summary>
        /// Y angle applied to the car. It starts at -43 until setCarRotation copies the object's
        /// own rotation.
        /// </summary>
        public Vector3 _currentVec = new Vector3(0, -43f, 0);
        private int _dir = 1;
        /// <summary>
        /// Never assigned here, so it stays 0 and the coasting speed decays all the way to zero.
        /// </summary>
        private float _minSpeed;
        private float _touchMinX = 0.25f;
        private float _touchMaxX = 0.75f;
        private float _touchMinY = 0.25f;
        private float _touchMaxY = 0.75f;
        private bool _isTouch;
        private float _speed;
        public Vector2 _pos;
        public Vector2 _lastPos;
        private Camera _camera;
        private Vector3 _screenPos;
        public bool _isMove;
        int _index = -1;
        public GarageRotation(Transform car)
        {
            _rotationObj = car;
        }

        public void setCarRotation()
        {
            _currentVec = _rotationObj.localRotation.eulerAngles;
        }


        public void update()
        {
            SetCarageCamView(Time.deltaTime);
        }

        public void setCamera(Camera camera)
        {
            _camera = camera;
            _screenPos = _camera.WorldToScreenPoint(Singleton<ViewManager>.Instance._UIRoot2D.position);
        }

        public void SetCarageCamView(float deltaTime)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Vector3 newPos = Input.GetTouch(0).position;
                // Uses the UI root's screen depth, so ScreenToWorldPoint gives a point on that
                // plane to aim the ray through.
                newPos.z = _screenPos.z;

                RaycastHit hit;
                if (Physics.Raycast(_camera.transform.position, _camera.ScreenToWorldPoint(newPos) - _camera.transform.position, out hit, 100, LayerManager.MASK_CAR))
                {
                    // Both are set to the press point, so the first frame sees no drag.
                    _pos = _lastPos = Input.GetTouch(0).position;
                    _isTouch = true;
                }
            }
            else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (_isTouch)
                    _pos = Input.GetTouch(0).position;
                _isTouch = false;
            }
            else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (_isTouch)
                    _pos = Input.GetTouch(0).position;
            }

            if (Application.isEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Vector3 newPos = Input.mousePosition;
                    newPos.z = _screenPos.z;

                    RaycastHit hit;
                    if (Physics.Raycast(_camera.transform.position, _camera.ScreenToWorldPoint(newPos) - _camera.transform.position, out hit, 100, LayerManager.MASK_CAR))
                    {
                        _lastPos=_pos = Input.mousePosition;
                        _isTouch = true;
                        _isMove = true;
                        _index = -1;
                    }
                }
                if (Input.GetMouseButtonUp(0) && _isTouch)
                {
                    if(IsInArea(Input.mousePosition))
                       _pos = Input.mousePosition;
                    _isTouch = false;

                }
                if (_isTouch)
                {
                    _pos = Input.mousePosition;
                }
            }

            if (_pos - _lastPos != Vector2.zero || _isTouch)
            {
                // Dragging right lowers the speed by 50 and dragging left raises it by 50. Because
                // the step and the limit are both 50, a single frame of drag already reaches -50
                // or 50.
                if (_pos.x - _lastPos.x > 0)
                {
                    _dir = 1;
                    _speed = Mathf.Clamp(_speed - _addSpeed, -_maxSpeed, _maxSpeed);
                }
                else if (_pos.x - _lastPos.x < 0)
                {
                    _dir = -1;
                    _speed = Mathf.Clamp(_speed + _addSpeed, -_maxSpeed, _maxSpeed);
                }
            }

            // Decay runs when the pointer is released or held still. After a right drag the speed
            // climbs by 0.5 per frame from -50 and is capped at 0, reaching it after 100 frames. A
            // left drag falls back the same way and is floored at 0.
            if (!_isTouch || _pos - _lastPos == Vector2.zero)
            {
                if (_dir == 1)
                {
                    _speed = Mathf.Clamp(_speed + _subtractSpeed, -_maxSpeed, -_minSpeed);
                }
                else if (_dir == -1)
                {
                    _speed = Mathf.Clamp(_speed - _subtractSpeed, _minSpeed, _maxSpeed);
                }
            }

            _currentVec.y += _speed * deltaTime;
            _rotationObj.localRotation = Quaternion.Euler(new Vector3(0, _currentVec.y, 0));

            _lastPos = _pos;
        }
        Ray myRay;
         private bool IsInArea(Vector3 vec)
        {
            return true;
        }
    }
}
