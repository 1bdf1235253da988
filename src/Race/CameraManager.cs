/*
 * Switches the garage camera between a spinning car on the main screen, a fly-in that slides the
 * camera root toward the car, and a garage mode with car and camera input. update dispatches to
 * CarRotationMain, GarageRotation and the fly-in according to the public flags, and fixedUpdate
 * runs CameraRotation's input handling. The set* calls must come before the create* and fly-in
 * calls that read what they store. modViewIn and modViewOut rewrite static limits shared by every
 * CameraRotation.
 */
using UnityEngine;

namespace Race
{
    public class CameraManager
    {
        public bool _isMain = false;
        public bool _isGarage = false;
        public bool _isMove = false;
        /// <summary>
        /// Master switch: while false, neither the garage rotation nor the camera input runs,
        /// whatever _isGarage and _isMove say.
        /// </summary>
        public bool _isRotation = true;
        public CarRotationMain _carMain;
        public Transform _car;
        public Transform _carmeraRoot;
        public GarageRotation _garageRotation;
        public CameraRotation _cameraRotation;
        public Transform _camera;
       
        public Animator _garageCameraAM;
        public Transform _cubeAm;
        public bool _isPlayAm = false;

        public Transform _cameraNode;
        public Camera _cameraC;
        /// <summary>
        /// Fly-in progress from 0 to 1, advanced by Time.deltaTime × speed, so speed 1 takes about
        /// one second and speed 2 about half that.
        /// </summary>
        public float timer = 0;
        public Vector3 initPosition = new Vector3(4.455406f, 1.69f, 6.490185f);
        public Vector3 endPosition = new Vector3(1.075823f, 2.047838f, 4.850092f);
        public float speed = 1;

        public Vector3 _initModCameraNodePosition;
        public Quaternion _initModCameraNodeRotation;

        public void setCarNode(Transform car)
        {
            _car = car;
        }

        public void setAmCube(Transform obj)
        {
            _cubeAm = obj;
            _garageCameraAM = _cubeAm.GetComponent<Animator>();
        }

        public void setCameraRoot(Transform root)
        {
            _carmeraRoot = root;
        }

        public void setCameraNode(Transform node)
        {
            _cameraNode = node;
        }

        public void setCameraC(Camera camera)
        {
            _cameraC = camera;
        }
        /// <summary>
        /// The rotator is built only once, with the _car of that moment; a later setCarNode does
        /// not reach it.
        /// </summary>
        public void createMainRotation()
        {
            if (_carMain == null)
            {
                _carMain = new CarRotationMain(_car);
            }
            _isMain = true;
        }

        public void creatGarageRotation()
        {
            if (_garageRotation == null)
            {
                _garageRotation = new GarageRotation(_car);
                _garageRotation.setCamera(_cameraC);
            }
        }

        /// <summary>
        /// Needs setCameraRoot, setCameraNode and setCameraC first, because
        /// CameraRotation.setCamera uses the camera straight away.
        /// </summary>
        public void createCameraRotation()
        {
            if (_cameraRotation == null)
            {
                _cameraRotation = new CameraRotation(_carmeraRoot);
                _cameraRotation.setCameraNode(_cameraNode);
                _cameraRotation.setCamera(_cameraC);
            }
            _isMove = true;
        }

        public void update()
        {
            if (_isMain)
            {
                _carMain.update();
            }

            if (_isRotation && _isGarage)
            {
                _garageRotation.update();
            }

            if (_isRotation && _isMove)
            {
                _cameraRotation.onUpdate();
            }
            
            if (_isPlayAm)
            {
                // Once the base layer is on Am_garageCamera and past one full play (normalizedTime
                // above 1), the fly-in step is skipped for this frame.
                var state = _garageCameraAM.GetCurrentAnimatorStateInfo(0);
                if (state.normalizedTime > 1 && state.IsName("Am_garageCamera"))
                {
                    return;
                }
                playAmFarToNear();
            }
        }

        public void setMainRotation(bool ismove)
        {
            _isMain = ismove;
        }

        public void fixedUpdate()
        {
            if (_isRotation && _isMove)
            {
                _cameraRotation.fixedUpdate();
            }
        }

        /// <summary>
        /// Starts the fly-in: update then calls playAmFarToNear each frame, and that path reads the
        /// animator supplied by setAmCube.
        /// </summary>
        public void cameraFromFarToNear()
        {
            _isPlayAm = true;
            _isMain = false;
            _isMove = false;
            _isGarage = false;
        }

        public void cameraFromNearToFar()
        {
            _isMain = true;
            _isMove = false;
            _isGarage = false;
            // Same coordinates as initPosition, so the root goes back to where the fly-in starts.
            _carmeraRoot.transform.localPosition = new Vector3(4.455406f, 1.69f, 6.490185f);
            _cameraNode.transform.rotation = Quaternion.identity;
            _carmeraRoot.transform.localRotation = Quaternion.Euler(new Vector3(12.3999f, 217.600037f, 0));
        }

        public void playAmFarToNear()
        {
            // Vector3.Lerp clamps its factor, so an overshoot such as timer 1.02 still lands
            // exactly on endPosition.
            timer += Time.deltaTime * speed;
            _carmeraRoot.localPosition = Vector3.Lerp(initPosition, endPosition, timer);
            creatGarageRotation();
            createCameraRotation();
            // At the end the flags switch from the main spin to garage plus camera input, and
            // timer is reset so the next fly-in starts again from initPosition.
            if (timer >= 1)
            {
                _isPlayAm = false;
                _garageRotation.setCarRotation();
                _isMain = false;
                _isMove = true;
                _isGarage = true;
                timer = 0;
            }
        }

        public void modViewIn()
        {
            // Needs the garage rotator, which exists only after a fly-in or a creatGarageRotation
            // call; the root is then placed at endPosition's coordinates.
            _garageRotation._currentVec = new Vector3(0, 300, 0);
            _garageRotation._pos = _garageRotation._lastPos = Vector3.zero;
            // The node pose is saved before it is overwritten so modViewOut can put it back;
            // modViewOut without an earlier modViewIn restores the fields' default values.
            _initModCameraNodeRotation = _cameraNode.rotation;
            _initModCameraNodePosition = _cameraNode.position;
            _carmeraRoot.transform.localPosition = new Vector3(1.075823f, 2.047838f, 4.850092f);
            _cameraNode.transform.position = new Vector3(0.96f, -1.02f, -2.130184f);
            _cameraNode.transform.rotation = Quaternion.identity;
            // These statics are shared by every CameraRotation and bound its drag angles (X, Y)
            // and the node's local z under pinch (Z).
            CameraRotation._minX = -30;
            CameraRotation._maxX = 20;
            CameraRotation._minY = -5;
            CameraRotation._maxY = 50;
            CameraRotation._minZ = -4.91f;
            CameraRotation._maxZ = -1.54f;
        }

        public void modViewOut()
        {
            _garageRotation._pos = _garageRotation._lastPos = Vector3.zero;
            _carmeraRoot.transform.localPosition = new Vector3(1.075823f, 2.047838f, 4.850092f);
            _cameraNode.transform.position = _initModCameraNodePosition;
            _cameraNode.transform.rotation = _initModCameraNodeRotation;
            CameraRotation._minX = -60;
            CameraRotation._maxX = 10;
            CameraRotation._minY = -20;
            CameraRotation._maxY = 50;
            CameraRotation._minZ = -3.11f;
            CameraRotation._maxZ = -1.91f;
        }
    }
}
