/*
 * Builds and drives the garage scene behind the main menu. setMainScene fetches the garage and
 * camera-rig objects, caches their named children and scales lights and effects to the GPU level.
 * init must come after it: it places the last-used car under the car node and builds the
 * CameraManager from the rig. Each car swap rebuilds two maps of front- and back-facing light
 * materials. Every fixed step the camera is aimed at the car, and those materials' tint alpha
 * fades by the camera's angle to the car.
 */
namespace Race {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 主场景管理类
    /// </summary>
    public class MainSceneManager : LoopBaseObject {
        public GameObject _mainScene;
        public GameObject _car;
        public Transform _carNode;
        public GameObject _cameraRoot;
        public Camera _camera;
        public CameraManager _cameraManager;
        public GameObject _plane;
        public GameObject _reflectPlane;
        public Transform _effectTrans;
        public Transform _garageCamera;
        public Transform _rankCamera;
        public Transform _loadingCamera;
        public Transform _rankPoint;
        public Transform _garagePoint;
        public Transform _loadingPoint;
        public Transform _rankLight;
        public Transform _loadingLight;
        public Transform _garageLight;
        /// <summary>
        /// Maps each material instance to its original _TintColor alpha, for renderers under the
        /// car's AlphaForward child. The fade always scales from this stored value, never from the
        /// current alpha, so repeated updates don't compound.
        /// </summary>
        private Dictionary<Material, float> _lightAlphaForwardMap = new Dictionary<Material, float>();
        /// <summary>
        /// Same as the forward map, for renderers under AlphaBack.
        /// </summary>
        private Dictionary<Material, float> _lightAlphaBackMap = new Dictionary<Material, float>();

        public void setMainScene() {
            this._mainScene = MonoSingleton<PrefabPool>.Instance.getObject("GarageObj/GaragePre");
            this._carNode = this._mainScene.transform.Find("Car");
            this._cameraRoot = MonoSingleton<PrefabPool>.Instance.getObject("GarageObj/CameraRoot");
            this._camera = this._cameraRoot.transform.Find("Node/Camera").GetComponent<Camera>();
            this._garageCamera = this._mainScene.transform.Find("GarageCamera");
            this._rankCamera = this._mainScene.transform.Find("RankCamera");
            this._rankPoint = this._mainScene.transform.Find("RankPoint");
            this._garagePoint = this._mainScene.transform.Find("GaragePoint");
            this._loadingCamera = this._mainScene.transform.Find("LoadingCamera");
            this._loadingPoint = this._mainScene.transform.Find("LoadingPoint");
            this._rankLight = this._mainScene.transform.Find("LoadinLight");
            this._loadingLight = this._mainScene.transform.Find("LoadinLight");
            this._garageLight = this._mainScene.transform.Find("GarageLight");
            this._plane = this._mainScene.transform.Find("Model_Garage/Model_Garage3").gameObject;
            this._reflectPlane = this._mainScene.transform.Find("Model_Garage/Model_Garage1").gameObject;
            this._plane.SetActive(false);
            this._effectTrans = this._mainScene.transform.Find("Art");
            this.lightAdapter();
            Singleton<QualityManager>.Instance.screenAdapterForCamera(this._camera);
        }
        private void particleAdapter() {
            Singleton<QualityManager>.Instance.setParticleLevel(this._effectTrans.gameObject);
        }

        private void lightAdapter() {
            Transform parentTf = this._mainScene.transform.Find("Light");
            Transform lowTf = parentTf.Find("Low");
            Transform midTf = parentTf.Find("Mid");
            Transform heightTf = parentTf.Find("High");
            // HIGH keeps only the High light group and MID only Mid; LOW also keeps Mid, not Low.
            // WORST turns off all three groups plus the effects, the reflection plane and, through
            // the notification, shadows. A level outside these four leaves the groups as the
            // prefab has them.
            if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.HIGH) {
                heightTf.gameObject.SetActive(true);
                midTf.gameObject.SetActive(false);
                lowTf.gameObject.SetActive(false);
            }
            else if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.MID) {
                heightTf.gameObject.SetActive(false);
                midTf.gameObject.SetActive(true);
                lowTf.gameObject.SetActive(false);
            }
            else if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.LOW) {
                heightTf.gameObject.SetActive(false);
                midTf.gameObject.SetActive(true);
                lowTf.gameObject.SetActive(false);
            }
            else if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.WORST) {
                heightTf.gameObject.SetActive(false);
                midTf.gameObject.SetActive(false);
                lowTf.gameObject.SetActive(false);
                this._effectTrans.gameObject.SetActive(false);
                this._reflectPlane.SetActive(false);
                NotificationCenter.getInstance().postMessage(Notifications.ENGINE_SHOW_SHADOW, false);
            }
            // This runs after the level switch, so with reflection off the reflective floor is
            // hidden at every GPU level.
            if (!Singleton<QualityManager>.Instance._isOpenReflect) {
                this._reflectPlane.SetActive(false);
            }
        }

        public void init() {
            CarInfo carInfo = Singleton<EntityManager>.Instance._mountEntity.getLastCar();
            // The car is placed before the camera manager exists. The manager stays null until the
            // end of init, which keeps onUpdate and onFixedUpdate idle. This call also reads
            // _camera for the fade, so setMainScene must already have run.
            this.changeMainSceneCar(carInfo);
            //cameraManager主场景视角镜头
            this._cameraManager = new CameraManager();
            this._cameraManager.setCarNode(this._carNode);
            this._cameraManager.setCameraRoot(this._cameraRoot.transform.Find("Node/Camera"));
            this._cameraManager.setCameraNode(this._cameraRoot.transform.Find("Node"));
            this._cameraManager.setAmCube(this._cameraRoot.transform.Find("Node/Am"));
            this._cameraManager.setCameraC(this._cameraRoot.transform.Find("Node/Camera").GetComponent<Camera>());
            this._cameraManager.createMainRotation();
        }

        public void changeMainSceneCar(CarInfo car) {
            // Unity's bool check on an object is false for null, so on the first call nothing is
            // destroyed.
            if (this._car) {
                UnityEngine.Object.DestroyObject(this._car);
            }
            this._car = CarHelper.createCarForCarage(car._carModInfo, Singleton<DaoManager>.Instance._mountDao._playerls[car._carID]._prefab);
            this._car.transform.SetParent(this._carNode);
            // Resetting the local transform puts the new car exactly at the car node's position,
            // rotation and scale, whatever the prefab root carried.
            this._car.transform.localScale = Vector3.one;
            this._car.transform.localPosition = Vector3.zero;
            this._car.transform.localRotation = Quaternion.identity;
            // The light maps still hold the old car's materials, so they are rebuilt for the new
            // car.
            this.updateLightAlphaList();
        }

        public void updateLightAlphaList() {
            this._lightAlphaForwardMap.Clear();
            this._lightAlphaBackMap.Clear();
            GameObject f = MonoUtil.findChildGameObject(this._car, "AlphaForward");
            if (f != null) {
                Transform ft = f.transform;
                if (ft != null) {
                    Renderer[] frs = ft.GetComponentsInChildren<Renderer>();
                    if (frs != null && frs.Length > 0) {
                        for (int i = 0; i < frs.Length; i++) {
                            Renderer rdr = frs[i];
                            if (rdr.sharedMaterial.HasProperty("_TintColor")
                                && !this._lightAlphaForwardMap.ContainsKey(rdr.sharedMaterial)
                            ) {
                                // Reading rdr.material gives this renderer its own material
                                // instance, so the fade changes only this car. The base alpha
                                // comes from the shared material before any fade is applied.
                                this._lightAlphaForwardMap.Add(rdr.material, rdr.sharedMaterial.GetColor("_TintColor").a);
                            }
                        }
                    }
                }
            }
            GameObject b = MonoUtil.findChildGameObject(this._car, "AlphaBack");
            if (b != null) {
                Transform bt = b.transform;
                if (bt != null) {
                    Renderer[] brs = bt.GetComponentsInChildren<Renderer>();
                    if (brs != null && brs.Length > 0) {
                        for (int i = 0; i < brs.Length; i++) {
                            Renderer rdr = brs[i];
                            if (rdr.sharedMaterial.HasProperty("_TintColor")
                                && !this._lightAlphaBackMap.ContainsKey(rdr.sharedMaterial)
                            ) {
                                this._lightAlphaBackMap.Add(rdr.material, rdr.sharedMaterial.GetColor("_TintColor").a);
                            }
                        }
                    }
                }
            }
            // Fading right away keeps the new car's lights from showing at full alpha until the
            // next fixed step.
            this.updateForwardLightAlpha();
            this.updateBackLightAlpha();
        }

        private void updateForwardLightAlpha() {
            Vector3 fFourward = this._car.transform.forward;
            float angle = Vector3.Angle(fFourward, this._camera.transform.forward);
            // Vector3.Angle returns 0 to 180, so 0–90° maps to 0 and 90–180° maps linearly to
            // 0–90. Camera facing straight into the car's front (180°) gives percent 1, full
            // alpha; 135° gives 0.5; side or rear views (90° or less) give 0, hidden.
            angle = Mathf.Clamp(angle - 90, 0, 90);
            float percent = angle / 90;
            foreach (KeyValuePair<Material, float> kvp in _lightAlphaForwardMap) {
                Color color = kvp.Key.GetColor("_TintColor");
                color.a = kvp.Value * percent;
                kvp.Key.SetColor("_TintColor", color);
            }
        }
        private void updateBackLightAlpha() {
            // Negating the car's forward mirrors the forward fade. These lights reach full alpha
            // when the camera faces the car's rear, at 0° to the car's forward.
            Vector3 fFourward = this._car.transform.forward * -1;
            float angle = Vector3.Angle(fFourward, this._camera.transform.forward);
            angle = Mathf.Clamp(angle - 90, 0, 90);
            float percent = angle / 90;
            foreach (KeyValuePair<Material, float> kvp in _lightAlphaBackMap) {
                Color color = kvp.Key.GetColor("_TintColor");
                color.a = kvp.Value * percent;
                kvp.Key.SetColor("_TintColor", color);
            }
        }

        public override void onUpdate() {
            base.onUpdate();
            // Once a frame, because the camera drag reads the pointer's press and release.
            if (null != this._cameraManager) {
                this._cameraManager.fixedUpdate();
            }
        }
        public override void onFixedUpdate() {
            base.onFixedUpdate();
            if (null != this._cameraManager) {
                this._cameraManager.update();
                // The camera is aimed after the manager has moved the rig, and the fade runs after
                // that, so it uses this step's camera direction. This needs _car to exist whenever
                // the camera manager does.
                this._camera.transform.LookAt(this._car.transform);
                this.updateForwardLightAlpha();
                this.updateBackLightAlpha();
            }
        }

        public void hideOrShowGarage(bool isShow) {
            this._mainScene.SetActive(isShow);
        }

        public override void recycle() {
            base.recycle();
            // The car, rig and scene are destroyed here, not passed back to PrefabPool.
            UnityEngine.Object.DestroyObject(this._car);
            UnityEngine.Object.DestroyObject(this._cameraRoot);
            UnityEngine.Object.DestroyObject(this._mainScene);
        }

        public void hideCamera(bool isShow) {
            // true lets the garage camera render and false stops it; no scene objects are touched.
            this._camera.enabled = isShow;
        }
    }
}
