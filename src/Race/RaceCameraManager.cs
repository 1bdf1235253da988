/*
 * Owns the race camera rig and one active camera behaviour at a time. changeState destroys the
 * current behaviour, builds the one for the new state, then initializes and resets it; fixedUpdate
 * and inputDir forward to it. Intro and countdown shots follow the tour transform, while chase and
 * finish views follow the car. setTarget, setRoot and setWPTracker must be called before entering
 * the states that read them.
 */
using UnityEngine;

namespace Race
{
    public class RaceCameraManager
    {
        Transform _car;
        Transform _carRoot;
        Transform _cam_tour;
        int _car_dir;

        Transform _camera_root;
        Transform _camera;

        CameraBase _camera_base;
        WPTrack _track;
        /// <summary>
        /// Requires setTarget first, because the rig is placed on the car, and a scene object named
        /// MainCamera with a child named Camera.
        /// </summary>
        public void init(Transform cam_tour)
        {
            _cam_tour = cam_tour;
            _camera_root = GameObject.Find("MainCamera").transform;
            _camera = _camera_root.Find("Camera");
            _camera_root.position = _car.position;
            _camera_root.rotation = _car.rotation;
        }
        //设置开始比赛摄像机
        public void setCameraStateForRace(bool isL)
        {
            if(isL)
            {
                changeState(CameraState.Racing);
                return;
            }

            changeState(CameraState.Start);
        }
        public void setTarget(Transform car)
        {
            _car = car;
        }

        public void setRoot(Transform root)
        {
            _carRoot = root;
        }

        /// <summary>
        /// Replaces the followed transform before the finish camera is built, so the award view
        /// tracks the given one.
        /// </summary>
        public void setCarFinshCamera(Transform root)
        {
            _car = root;
            changeState(CameraState.Finish);
        }

        public void fixedUpdate(float dt)
        {
            if (_camera_base != null)
            {
                _camera_base.fixedUpdate(dt);
            }
        }
        public void inputDir(int dir)
        {
            // Kept even when no behaviour is active.
            _car_dir = dir;

            if (_camera_base != null)
            {
                _camera_base.inputDir(dir);
            }
        }

        public void changeState(CameraState state)
        {
            if (_camera_base != null)
            {
                _camera_base.destroy();
                _camera_base = null;
            }
            // The old behaviour is already cleared above, so each case builds a new one; an
            // unlisted state leaves none and fixedUpdate does nothing.
            switch (state)
            {
                case CameraState.StartRoam:
                    {
                        if(_camera_base == null)
                        {
                            CameraRoam c = new CameraRoam();
                            c = new CameraRoam();
                            c.setTargetAndCamera(_cam_tour, _camera_root, _camera);
                            c._m = this;
                            // The car is copied now, so a later setTarget does not reach an
                            // existing roam camera.
                            c._car = this._car;
                            _camera_base = c;
                        }
                        break;
                    }
                case CameraState.Start:
                    {
                        if (_camera_base == null)
                        {
                            _camera_base = new CameraStart();
                            _camera_base.setTargetAndCamera(_cam_tour, _camera_root, _camera);
                        }
                        break;
                    }
                case CameraState.Racing:
                    {
                        if (_camera_base == null)
                        {
                            CameraFollow b = new CameraFollow();
                            b.setTargetAndCamera(_car, _camera_root, _camera);
                            b.setTrack(_track, _carRoot);
                            _camera_base = b;
                        }
                        break;
                    }
                case CameraState.Finish:
                    {
                        if (_camera_base == null)
                        {
                            _camera_base = new CameraAward();
                            _camera_base.setTargetAndCamera(_car, _camera_root, _camera);
                        }
                        break;
                    }
            }

            if (_camera_base != null)
            {
                _camera_base.init();
                _camera_base.reset();
            }
        }


        public void setWPTracker(WPTrack WPTrack)
        {
            _track = WPTrack;
        }


        /// <summary>
        /// Also destroys the camera rig object itself, so the manager needs init again before
        /// reuse.
        /// </summary>
        public void destroy()
        {
            if (_camera_base != null)
            {
                _camera_base.destroy();
                _camera_base = null;
            }

            if (_camera_root != null)
            {
                GameObject.Destroy(_camera_root.gameObject);
                _camera_root = null;
            }
        }
    }
}
