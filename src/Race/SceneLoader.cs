/*
 * Builds and manages the race scene hierarchy: a root with scene, camera, car, effect and item
 * children, the environment prefab loaded asynchronously, pooled markers, lap and finish props,
 * jump and acceleration boards, and a car for the finish animation. Call create first, then the
 * loadScene coroutine, then the methods that read _scene, such as initCamera, staticBatchingMesh
 * and initSceneItem. initCamera may fill _objList, whose indices line up with the bits of
 * _state_cache and _change_cache. changeModel records pending flips and update applies them.
 * loadFinishCar must run before playCarFinshAnim.
 */
using System;
using Protocol;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using ShaderOptimizer;

namespace Race{
    public class SceneLoader
    {
        //缓存场景脚本
        //缓存场景Animator..数量不多可以全部缓存
        //缓存显示隐藏的gameobject组
        private string _scenePrefab;
        /// <summary>
        /// Transform of the instantiated environment prefab; it is null until loadScene finishes,
        /// and every method that searches the scene depends on it.
        /// </summary>
        protected Transform _scene;
        public Transform _camTourMark;
        public Transform _startMark;
        /// <summary>
        /// GameObjects of every transform under the scene in depth-first pre-order, root first;
        /// index i matches bit i of both bit arrays.
        /// </summary>
        public List<GameObject> _objList;
        /// <summary>
        /// Bit i holds the active flag that updateVisiable last applied to _objList[i].
        /// </summary>
        public BitArray _state_cache;
        /// <summary>
        /// Bit i set means _objList[i] is flipped on the next update.
        /// </summary>
        public BitArray _change_cache;
        /// <summary>
        /// One entry per direct child of the searched root, in child order; an entry is null when
        /// that child has no Animator.
        /// </summary>
        public List<Animator> _anim_list;
        private RaceControllerBase _raceCtrl;

        public GameObject _rootObj;
        public GameObject _sceneRootObj;
        public GameObject _carRootObj;
        public GameObject _cameraRootObj;
        public GameObject _effectRootObj;
        public GameObject _itemRootObj;
        public GameObject _carPosition;

        private Camera _skyCamera;
        private Camera _senceCamera;

        private GameObject _finishCarRoot;
        private GameObject _finishCar;
        private Animator _finishCarAm;
        private Animator _finishCameraAm;

        private bool _isLoadScene;
        private bool _playingFinshAm;
        private bool _need_update;

        public GameObject _sceneModelRoot{ get; protected set; }

        public GameObject _lap_root{ get; private set; }

        public GameObject _finish_obj{ get; private set; }

        /// <summary>
        /// Factory for the protected constructor; the root hierarchy exists as soon as this
        /// returns, before any scene content is loaded.
        /// </summary>
        public static SceneLoader create(string prefab, RaceControllerBase ctrl)
        {
            SceneLoader loader = new SceneLoader();
            loader.init(prefab, ctrl);

            return loader;
        }

        protected SceneLoader()
        {
        }

        protected void init(string prefab, RaceControllerBase ctrl)
        {
            _raceCtrl = ctrl;
            _scenePrefab = prefab;

            //场景要生存整个比赛周期，一次生成，比赛完后销毁三个部分！
            genRootNode();
        }

        /// <summary>
        /// Most objects loaded later are parented under one of these five children of RaceRoot, so
        /// destroying RaceRoot takes them with it.
        /// </summary>
        private void genRootNode()
        {
            _rootObj = new GameObject();
            _rootObj.name = "RaceRoot";

            _sceneRootObj = new GameObject();
            _sceneRootObj.name = "SceenRoot";
            _sceneRootObj.transform.parent = _rootObj.transform;

            _cameraRootObj = new GameObject();
            _cameraRootObj.name = "CameraRoot";
            _cameraRootObj.transform.parent = _rootObj.transform;

            _carRootObj = new GameObject();
            _carRootObj.name = "CarRoot";
            _carRootObj.transform.parent = _rootObj.transform;

            _effectRootObj = new GameObject();
            _effectRootObj.name = "EffectRoot";
            _effectRootObj.transform.parent = _rootObj.transform;

            _itemRootObj = new GameObject();
            _itemRootObj.name = "ItemRoot";
            _itemRootObj.transform.parent = _rootObj.transform;
        }

        #region 资源加载
        /// <summary>
        /// Runs once: the flag is set before the yield, so a second call made while loading returns
        /// at once, even though _scene stays null until the first call finishes. The instance goes
        /// under the scene root, and _raceCtrl._step advances by one.
        /// </summary>
        public IEnumerator loadScene()
        {
            if (!_isLoadScene) {
                _isLoadScene = true;
                ResourceRequest req = Resources.LoadAsync("Environment/" + _scenePrefab);
                yield return req;
                _sceneModelRoot = GameObject.Instantiate(req.asset as GameObject) as GameObject;
                _scene = _sceneModelRoot.transform;
                _scene.parent = _sceneRootObj.transform;
                _raceCtrl._step += 1; //#3
            }
        }
        /// <summary>
        /// Runs only when QualityManager's _isShaderAdapter is set. It fills _objList with every
        /// object under _scene and passes each one to setShaderLod. findAllChild appends, so a
        /// second run would list each object twice.
        /// </summary>
        private void shaderAdapter()
        {
            if (Singleton<QualityManager>.Instance._isShaderAdapter)
            {
                findAllChild(_scene);
                for (int i = 0; i < _objList.Count; i++)
                {
                    GameObject go = _objList[i];
                    Singleton<QualityManager>.Instance.setShaderLod(go);
                }
            }
        }

        /// <summary>
        /// StaticBatchingUtility.Combine merges the static meshes under the Model child, and
        /// combined meshes can no longer be moved. Nothing happens if Model is absent.
        /// </summary>
        public void staticBatchingMesh()
        {
            Transform tran = _scene.FindChild("Model");
            if (tran != null) { StaticBatchingUtility.Combine(tran.gameObject); }
        }

        public void load321Go()
        {
            _camTourMark = MonoSingleton<PrefabPool>.Instance.getObject("Environment/camtour_321go_01").transform;
            _camTourMark.parent = _sceneRootObj.transform;
        }


        public void loadCarPosition()
        {
            string path = "Environment/Position/" + Singleton<BusinessManager>.Instance._raceBiz._competitionData._carPosition;
            _carPosition = MonoSingleton<PrefabPool>.Instance.getObject(path).gameObject;
            _carPosition.transform.parent = _sceneRootObj.transform;
        }

        public void loadLapFinish()
        {
            // Knockout and license races get no lap or finish props, so _lap_root and _finish_obj
            // stay null for them.
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.KNOCKOUT
                || Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.LICENSE)
            {
                return;
            }

            _lap_root = MonoSingleton<PrefabPool>.Instance.getObject("Item/RoadItem/lap");
            _lap_root.SetActive(false);
            _lap_root.transform.parent = _sceneRootObj.transform;

            _finish_obj = MonoSingleton<PrefabPool>.Instance.getObject("Item/RoadItem/finish");
            _finish_obj.transform.parent = _sceneRootObj.transform;
            _finish_obj.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Builds the finish scene: a pooled camera rig holding a copy of the player's last used
        /// car, made from its mod info and prefab. The rig is placed at the last WP, faces along
        /// that WP's forward and stays inactive until playCarFinshAnim.
        /// </summary>
        public void loadFinishCar()
        {
            _finishCarRoot = MonoSingleton<PrefabPool>.Instance.getObject("Camera/FinshCamera");

            var car = Singleton<EntityManager>.Instance._mountEntity._lastUseCar;
            _finishCar = CarHelper.createCarForCarage(car._carModInfo,
                Singleton<DaoManager>.Instance._mountDao._playerls[car._carID]._prefab);
            _finishCar.name = "CarRoot";
            _finishCar.transform.SetParent(_finishCarRoot.transform.Find("Car"));

            // GetComponentsInChildren includes the car root itself, so every transform of the car
            // moves to the finish-car layer. LayerManager.init must have run first, or that layer
            // reads 0. Children named AlphaForward are hidden.
            Transform[] trans = _finishCar.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                trans[i].gameObject.layer = LayerManager.LAYER_FINISH_CAR;
                if (trans[i].name.Equals("AlphaForward"))
                {
                    trans[i].gameObject.SetActive(false);
                }
            }

            // The added Animator lets the car play the same Move1 or Move2 state names as the rig
            // camera.
            RuntimeAnimatorController controller = (Resources.Load("Animation/CarRoot") as RuntimeAnimatorController);
            _finishCarAm = _finishCar.AddComponent<Animator>();
            _finishCarAm.runtimeAnimatorController = controller;

            WP lastWP = WPTrack.getLastWP(_raceCtrl._ways);
            Vector3 origin = lastWP._position;
            _finishCarRoot.transform.position = origin;
            _finishCarRoot.transform.LookAt(origin + lastWP._forward, Vector3.up);
            _finishCarRoot.SetActive(false);
            _finishCameraAm = _finishCarRoot.transform.Find("Camera").GetComponent<Animator>();

        }

        /// <summary>
        /// Plays Move2 on both the camera and the car when isVictor is true and Move1 otherwise, so
        /// the two animations stay in step. It then hands the rig camera to the race camera. The
        /// fields are null unless loadFinishCar has run.
        /// </summary>
        public void playCarFinshAnim(bool isVictor)
        {
            _playingFinshAm = true;
            _finishCarRoot.SetActive(true);
            if (isVictor) {
                _finishCameraAm.Play("Move2");
                _finishCarAm.Play("Move2");
            } else {
                _finishCameraAm.Play("Move1");
                _finishCarAm.Play("Move1");
            }

            _raceCtrl._camera.setCarFinshCamera(_finishCarRoot.transform.Find("Camera"));

        }

        /// <summary>
        /// Needs a loaded scene containing MainCamera/Camera and MainCamera/Camera/SkyCam. The
        /// camera group moves under CameraRoot, and the AudioListener object is reparented onto the
        /// scene camera with zero local offset and rotation, so sound is heard from the camera.
        /// </summary>
        public void initCamera()
        {
            Transform tmpTrans = _scene.FindChild("MainCamera");
            _senceCamera = tmpTrans.FindChild("Camera").GetComponent<Camera>();
            _skyCamera = tmpTrans.FindChild("Camera/SkyCam").GetComponent<Camera>();
            tmpTrans.parent = _cameraRootObj.transform;
            Transform listenerTrans = GameObject.Find("AudioListener").transform;
            listenerTrans.parent = tmpTrans.Find("Camera").transform;
            listenerTrans.localPosition = new Vector3(0,0,0);
            listenerTrans.localRotation = Quaternion.identity;
            shaderAdapter();
        }

        private void openLensFlare()
        {

        }

        /// <summary>
        /// Disables both cameras found by initCamera, which must have run first.
        /// </summary>
        public void stopRender()
        {
            _senceCamera.enabled = false;
            _skyCamera.enabled = false;
        }

        /// <summary>
        /// Looks only under SceneItem/JumpBoard and SceneItem/AccBoard and skips a missing group.
        /// GetComponentsInChildren returns the group itself plus active descendants. The tag checks
        /// keep just the boards, and each one is wrapped in an item bound to its transform and
        /// registered with _wpBinder.
        /// </summary>
        public void initSceneItem()
        {
            Transform sceneItemTran = _scene.FindChild("SceneItem");
            if (sceneItemTran != null)
            {
                //初始化JumpBoard
                Transform jumpBoardParentTran = sceneItemTran.FindChild("JumpBoard");
                if (jumpBoardParentTran != null)
                {
                    Transform[] jumpTrans =
                        jumpBoardParentTran.GetComponentsInChildren<Transform>();
                    for (int i = 0; i < jumpTrans.Length; i++)
                    {
                        if (jumpTrans[i].gameObject.CompareTag("JumpBoardNormal") ||
                            jumpTrans[i].gameObject.CompareTag("JumpBoardAcc"))
                        {
                            ItemJumpBoard jumpBoard = new ItemJumpBoard();
                            jumpBoard.bindTarget(jumpTrans[i]);
                            _raceCtrl._wpBinder.bindObj(jumpBoard);
                        }
                    }
                }

                //初始化AccBoard
                Transform accBoardParentTran = sceneItemTran.FindChild("AccBoard");
                if (accBoardParentTran != null)
                {
                    Transform[] accTrans =
                        accBoardParentTran.GetComponentsInChildren<Transform>();
                    for (int i = 0; i < accTrans.Length; i++)
                    {
                        if (accTrans[i].CompareTag("acclv1") ||
                            accTrans[i].CompareTag("acclv2") ||
                            accTrans[i].CompareTag("acclv3"))
                        {
                            ItemAccBoard accBoard = new ItemAccBoard();
                            accBoard.bindTarget(accTrans[i]);
                            _raceCtrl._wpBinder.bindObj(accBoard);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that includes check itself; the first transform with an exactly
        /// matching name wins, and null is returned if none matches.
        /// </summary>
        private Transform getTransform(Transform check, string name)
        {
            Transform[] trans = check.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].name == name)
                {
                    return trans[i];
                }
            }
            return null;
        }

        public void executeSceneEvent(ExEventBase ex)
        {
            if (ex == null){
                return;
            }
        }

        public void executeAnimEvent(ExEventBase ex)
        {
            if (ex == null) return;
        }

        /// <summary>
        /// The event must be an ExEventLastLap, or the cast throws InvalidCastException; its child
        /// names are then activated under the scene root.
        /// </summary>
        public void executeLastLapEvent(ExEventBase ex)
        {
            if (ex == null) return;
            showObj(((ExEventLastLap)ex)._childNames);
        }

        /// <summary>
        /// Target state: listed ids off and every other index equal to isHide; ids past the array
        /// length are ignored. XOR with the current state leaves set only the bits that differ.
        /// Example with four active objects, ids {1} and isHide true: target 1,0,1,1 XOR state
        /// 1,1,1,1 gives 0,1,0,0, so only object 1 flips to inactive. A second call before update
        /// replaces the pending flips, because it is compared with the same unchanged state.
        /// </summary>
        public void changeModel(short[] ids, bool isHide)
        {
            _change_cache.SetAll(isHide);
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] < _change_cache.Length) {
                    _change_cache.Set(ids[i], false);
                }
            }
            _change_cache.Xor(_state_cache);
            _need_update = true;
        }

        /// <summary>
        /// Each id indexes _anim_list directly. An Animator already in animation1 on layer 0 is
        /// left alone, so repeated triggers do not restart it.
        /// </summary>
        public void playSceneAnim(short[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                if (!_anim_list[ids[i]].GetCurrentAnimatorStateInfo(0).IsName("animation1")) {
                    _anim_list[ids[i]].Play("animation1");
                }
            }
        }

        /// <summary>
        /// A name may be a path relative to the scene root; a name that is not found gives null,
        /// and SetActive then throws NullReferenceException.
        /// </summary>
        public void showObj(string[] objArr)
        {
            for (int i = 0; i < objArr.Length; i++)
            {
                string name = objArr[i];
                _sceneRootObj.transform.FindChild(name).gameObject.SetActive(true);
            }
        }

        public void update(float dt)
        {
            updateVisiable();
        }

        /// <summary>
        /// While the finish animation plays, a road raycast along the gravity of the player car's
        /// current WP snaps the rig to the hit point and aligns its up axis with the surface
        /// normal.
        /// </summary>
        private void updateFinishCar()
        {
            if (_playingFinshAm)
            {
                RaycastHit hitInfo;
                if (CarHelper.rayCastRoad(_finishCarRoot.transform.position, out hitInfo, _raceCtrl.getPlayerCar().getCurrentWP().getGravity(), false, false))
                {
                    _finishCarRoot.transform.transform.up = hitInfo.normal;
                    _finishCarRoot.transform.transform.position = hitInfo.point;
                }
            }
        }

        #region Model Show/Hide
        /// <summary>
        /// Pre-order recursion: each node is added before its children, so index 0 is the root. The
        /// list is created on first use and only ever appended to.
        /// </summary>
        protected void findAllChild(Transform o)
        {
            if (_objList == null) _objList = new List<GameObject>();
            if (o != null)
            {
                _objList.Add(o.gameObject);
                int childCount = o.childCount;
                for (int i = 0; i < o.childCount; i++)
                {  
                    findAllChild(o.GetChild(i));
                }
            }
        }
        protected void findAllAnimtor(Transform o)
        {
            if (_anim_list == null) _anim_list = new List<Animator>();
            if (o != null)
            {
                for (int i = 0; i < o.childCount; i++)
                {
                    _anim_list.Add(o.GetChild(i).GetComponent<Animator>());
                }
            }
        }

        /// <summary>
        /// For each bit set in _change_cache, the object's active flag is inverted and the new
        /// value is stored in _state_cache, so the two stay in agreement. _objList needs at least
        /// as many entries as the bit array.
        /// </summary>
        protected void updateVisiable()
        {
            if (_need_update)
            {
                int len = _change_cache.Length;
                for (int i = 0; i < len; i++)
                {
                    if (_change_cache.Get(i))
                    {
                        bool isHide = !_state_cache.Get(i);
                        _objList[i].SetActive(isHide);
                        _state_cache.Set(i, isHide);
                    }
                }
                _need_update = false;
            }
        }
        #endregion

        public void destroy()
        {

        }
    }
}
