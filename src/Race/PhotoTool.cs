/*
 * Renders a car model into a Texture2D for the garage, ranking (TOP) and loading screens.
 * getCarImage picks the camera, placement point and light for the requested type, builds the car
 * and moves its whole hierarchy onto the photo layer. It then renders through takePhoto at a size
 * set by GPU quality, hides the light and plane again, and destroys the car. Garage and ranking
 * shots take their references from the main scene manager, so the current logic scene must be a
 * MainScene. Loading shots use a pooled prefab that is fetched once. getCamera, getPos and setObj
 * use the same type switch and return null or do nothing for other types.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 车辆照相工具
    /// </summary>
    public class PhotoTool
    {
        GameObject root;

        Camera _garageCamera;
        Transform _garagePos;
        Camera _loadingCamera;
        Transform _loadingPos;
        Camera _topCamera;
        Transform _topPos;

        Transform _rankLight;
        Transform _loadingLight;
        Transform _garageLight;
        GameObject _loadingRoot;

        GameObject _plane;

        Vector3 _pos = new Vector3(10000f, 10000f, 10000f);



        bool _isInit;

        /// <summary>
        /// Runs initPrefab only until it succeeds once; after that the cached references are
        /// reused.
        /// </summary>
        void init()
        {
            if (_isInit)
            {
                return;
            }
            _isInit = initPrefab();
        }

        /// <summary>
        /// Copies the cameras, points, lights and plane from the main scene manager into the fields
        /// and returns true once all assignments are done. This also sets the loading camera, point
        /// and light, overwriting any taken from the loading prefab.
        /// </summary>
        bool initPrefab()
        {
            bool result = false;
            MainSceneManager msm = null;

            // msm stays null unless the current logic scene is a MainScene.
            if (Singleton<LogicSceneManager>.Instance._curScene is MainScene)
            {
                msm = ((MainScene)Singleton<LogicSceneManager>.Instance._curScene)._mainSceneManager;
            }

            root = msm._mainScene;
            _garageCamera = msm._garageCamera.GetComponent<Camera>();
            _topCamera = msm._rankCamera.GetComponent<Camera>();
            _loadingCamera = msm._loadingCamera.GetComponent<Camera>();
            _topPos = msm._rankPoint;
            _garagePos = msm._garagePoint;
            _loadingPos = msm._loadingPoint;
            _rankLight = msm._rankLight;
            _loadingLight = msm._loadingLight;
            _garageLight = msm._garageLight;
            _plane = msm._plane;
            result = true;

            return result;
        }

        /// <summary>
        /// The early return depends only on _loadingRoot. After the first call, the loading
        /// references keep whatever a later initPrefab call assigned.
        /// </summary>
        public void initPrefabForLoading()
        {
            if (_loadingRoot != null)
            {
                return;
            }
            // The children are looked up by name, so the prefab must contain these exact child
            // names.
            _loadingRoot = MonoSingleton<PrefabPool>.Instance.getObject("GarageObj/GaragePreForPhoto");
            _loadingLight = _loadingRoot.transform.Find("LoadinLight");
            _loadingPos = _loadingRoot.transform.Find("LoadingPoint");
            _loadingCamera = _loadingRoot.transform.Find("LoadingCamera").GetComponent<Camera>();
        }

        /// <summary>
        /// 获取车的照片
        /// </summary>
        /// <param name="info">车辆信息</param>
        /// <param name="type">拍摄类型</param>
        /// <returns>车辆照片</returns>
        public Texture2D getCarImage(CarInfo info, CameraType type)
        {
            // Every garage or ranking shot refreshes the references from the scene; a loading shot
            // only fetches the prefab the first time.
            if (type != CameraType.Loading)
            {
                initPrefab();
            }
            else
            {
                initPrefabForLoading();
            }
            Texture2D tex = null;
            // Builds the car from its mod info and from the prefab found by car ID in the player
            // mount list.
            GameObject carPre = CarHelper.createCarForCarage(info._carModInfo, Singleton<DaoManager>.Instance._mountDao._playerls[info._carID]._prefab);
            Transform trans = getPos(type);
            setObj(true, type);
            // clon refers to the same object as carPre, not a copy, so the DestroyImmediate below
            // removes the car that was just built.
            GameObject clon = carPre;
            clon.layer = LayerManager.LAYER_PHOTO;
            // GetComponentsInChildren includes the root's own Transform, so every node in the
            // hierarchy ends up on LAYER_PHOTO.
            Transform[] tfs = clon.GetComponentsInChildren<Transform>();
            foreach (Transform tf in tfs)
            {
                tf.gameObject.layer = LayerManager.LAYER_PHOTO;
            }

            // The particle objects are deactivated, so they are not rendered in the still image.
            ParticleSystem[] pss = clon.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                ps.gameObject.SetActive(false);
            }
            clon.transform.position = trans.position;
            clon.transform.rotation = trans.rotation;
            // The plane is shown for every GPU level except WORST and is always hidden again after
            // the shot.
            if (Singleton<QualityManager>.Instance._gpuLevel != QualityLevel.WORST)
            {
                if (_plane != null)
                {
                    _plane.SetActive(true);
                }
            }
            // HIGH renders at full size. Other levels halve garage (628×262 → 314×131) and ranking
            // (1022×576 → 511×288) shots and quarter loading shots (1136×640 → 284×160).
            switch (type)
            {
                case CameraType.GARAGE:
                    if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.HIGH)
                    {
                        tex = takePhoto(628, 262, type);
                    }
                    else
                    {
                        tex = takePhoto(314, 131, type);
                    }
                    break;
                case CameraType.TOP:
                    if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.HIGH)
                    {
                        tex = takePhoto(1022, 576, type);
                    }
                    else
                    {
                        tex = takePhoto(511, 288, type);
                    }
                    break;
                case CameraType.Loading:
                    if (Singleton<QualityManager>.Instance._gpuLevel == QualityLevel.HIGH)
                    {
                        tex = takePhoto(1136, 640, type);
                    }
                    else
                    {
                        tex = takePhoto(284, 160, type);
                    }

                    break;
                default:
                    break;
            }
            if (_plane != null)
            {
                _plane.SetActive(false);
            }
            setObj(false, type);
            // DestroyImmediate removes the car before this method returns instead of at the end of
            // the frame.
            GameObject.DestroyImmediate(clon);
            return tex;
        }

        /// <summary>
        /// Only the light for the given type is switched; cameras and the plane are handled
        /// elsewhere.
        /// </summary>
        public void setObj(bool isShow, CameraType type)
        {
            switch (type)
            {
                case CameraType.GARAGE:
                    _garageLight.gameObject.SetActive(isShow);
                    break;
                case CameraType.TOP:
                    _rankLight.gameObject.SetActive(isShow);
                    break;
                case CameraType.Loading:
                    _loadingLight.gameObject.SetActive(isShow);
                    break;
                default:
                    break;
            }
        }

        public Sprite getSprite(Texture2D tex)
        {
            // The sprite covers the whole texture and has its pivot at the center.
            return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }


        /// <summary>
        /// 拍摄需要照片
        /// </summary>
        Texture2D takePhoto(int w, int h,CameraType type)
        {
            // A temporary render target with a 32-bit depth buffer; the output image takes its
            // exact size.
            RenderTexture tex = new RenderTexture(w, h, 32);
            // ReadPixels copies from RenderTexture.active, so the previous active target is saved
            // here and restored after the copy.
            RenderTexture prev = RenderTexture.active;
            Camera camera = getCamera(type);
            camera.targetTexture = tex;
            // The camera is enabled only for this one manual Render and is disabled again
            // afterwards, so it does not keep rendering every frame.
            camera.enabled = true;
            camera.Render();
            Texture2D image = new Texture2D(camera.targetTexture.width, camera.targetTexture.height, TextureFormat.ARGB32, false);
            RenderTexture.active = camera.targetTexture;
            image.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0);
            // Apply uploads the copied pixels so the texture can be drawn, for example through
            // getSprite.
            image.Apply();
            RenderTexture.active = prev;
            camera.enabled = false;
            // The pixels have already been copied into image, so the temporary target can be
            // destroyed.
            GameObject.Destroy(tex);
            tex = null;
            return image;
        }

        /// <summary>
        /// 根据拍摄类型获取对应的相机
        /// </summary>
        public Camera getCamera(CameraType type)
        {
            Camera camera = null;
            switch (type)
            {
                case CameraType.GARAGE:
                    camera = _garageCamera;
                    break;
                case CameraType.TOP:
                    camera = _topCamera;
                    break;
                case CameraType.Loading:
                    camera = _loadingCamera;
                    break;
                default:
                    break;
            }
            return camera;
        }

        public Transform getPos(CameraType type)
        {
            Transform pos = null;
            switch (type)
            {
                case CameraType.GARAGE:
                    pos = _garagePos;
                    break;
                case CameraType.TOP:
                    pos = _topPos;
                    break;
                case CameraType.Loading:
                    pos = _loadingPos;
                    break;
                default:
                    break;
            }
            return pos;
        }
    }
}
