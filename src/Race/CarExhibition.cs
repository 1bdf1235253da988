/*
 * Loads one of four display prefabs under a given mount, puts a car model at its "CarPos" node,
 * keeps the car turning, and fades its light glow by viewing angle. A changeCar* call must come
 * before show, isShow or any useful update, because those read the car. Each such call destroys
 * the previous car, builds a new one, moves it to the display layer and re-reads its light
 * materials. The owner then calls update every frame. That drives the rotation and rescales each
 * recorded light material's "_TintColor" alpha from its stored base value, by how squarely the
 * front or rear faces the display camera.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race {
    /// <summary>
    /// 汽车展示
    /// </summary>
    public class CarExhibition {
        /// <summary>
        /// Current model. It is null until the first changeCar* call, and each later call destroys
        /// the old one and replaces it.
        /// </summary>
        private GameObject _car;
        private byte _licenseLevel;
        private CarRotationMain _rotation;
        private Transform _carPos;
        private Camera _camera;
        private Transform _carMount;
        private int _type;
        /// <summary>
        /// Cleared only for type 4, in which case update skips both rotation and light fading.
        /// </summary>
        private bool _isNeedRotation = true;

        /// <summary>
        /// Base "_TintColor" alpha for each front-light material, keyed by shared material so that
        /// a material used by several renderers is stored only once.
        /// </summary>
        private Dictionary<Material, float> _lightAlphaForwardMap = new Dictionary<Material, float>();
        /// <summary>
        /// Same record for rear-light materials, filled from the "AlphaBack" child.
        /// </summary>
        private Dictionary<Material, float> _lightAlphaBackMap = new Dictionary<Material, float>();

        public CarExhibition(Transform trans, int type) {
            _carMount = trans;
            _type = type;
            init();
        }

        /// <summary>
        /// Picks the prefab by _type. Types 1, 2 and 3 rotate and fade as usual; type 4 also stops
        /// update from doing anything. The prefab's "CarPos" and "Camera" children must exist,
        /// because both lookups are used straight away.
        /// </summary>
        void init() {
            _rotation = new CarRotationMain();
            string assetPath = string.Empty;

            if (_type == 1) {
                assetPath = "UI/Prefab/MainScene/License/CarDisplay";
            } else if (_type == 2) {
                assetPath = "UI/Prefab/MainScene/License/CarDisplay_2";		//领取新执照界面调用
            } else if (_type == 3) {
                assetPath = "UI/Prefab/Pay/CarDisplay";						//充值界面调用
            } else if (_type == 4) {
                _isNeedRotation = false;
                assetPath = "UI/Prefab/Pay/CarDisplay_1";					//充值的GAMEOVER界面调用
            }

            GameObject _prefab = MonoSingleton<PrefabPool>.Instance.getObject(assetPath);
            _carPos = _prefab.transform.Find("CarPos").transform;
            _camera = _prefab.transform.Find("Camera").GetComponent<Camera>();
            // 设置适配
            Singleton<QualityManager>.Instance.screenAdapterForCamera(_camera);
            // The display goes under the mount given to the constructor, so it appears wherever
            // the owning view placed that transform.
            UIHelper.setParent(_prefab.transform, _carMount);
        }

        /// <summary>
        /// Resolves the car through two tables: licenseLevel is a key of _licenseMap, whose entry
        /// gives a car id, and that id indexes the mount table for the prefab. A level missing from
        /// the dictionary throws KeyNotFoundException.
        /// </summary>
        public void changeCar(byte licenseLevel) {
            _licenseLevel = licenseLevel;
            if (_car != null) {
                MonoBehaviour.Destroy(_car);
            }

            short carId = Singleton<DaoManager>.Instance._licenseDao._licenseMap[licenseLevel]._carId;
			CarModInfo cp = Singleton<BusinessManager>.Instance._mountBiz.getCarModInfoHeighInitGame(carId);
            _car = CarHelper.createCarForCarage(cp, Singleton<DaoManager>.Instance._mountDao._playerls[carId]._prefab);	//此处车需要设置满级
            // The car has to be parented and handed to the rotation helper before
            // updateLightAlphaList runs, because its fade step reads _car.transform.forward.
            _car.transform.SetParent(_carPos);
            _car.transform.localPosition = Vector3.zero;
            _rotation.changeCar(_car.transform);
			//当车子换掉后，需要修正车的光面Layer和光面列表
			updateCarLayer();
			updateLightAlphaList();
        }

        public void changeCarByProductId(PayConstant.ProductId pid) {
            if (_car != null) {
                Object.Destroy(_car);
            }

            short carId = Singleton<BusinessManager>.Instance._payBiz.getCarOrRoleId(pid);
			CarModInfo cp = Singleton<BusinessManager>.Instance._mountBiz.getCarModInfoHeighInitGame(carId);
            _car = CarHelper.createCarForCarage(cp, Singleton<DaoManager>.Instance._mountDao._playerls[carId]._prefab);
            _car.transform.parent = _carPos;
            _rotation.changeCar(_car.transform);
			//当车子换掉后，需要修正车的光面Layer和光面列表
			updateCarLayer();
			updateLightAlphaList();
        }

        public void changeCarByCarId(short carId) {
            if (_car != null) {
                Object.Destroy(_car);
            }
            CarModInfo cp = Singleton<BusinessManager>.Instance._mountBiz.getCarModInfoHeighInitGame(carId);
            _car = CarHelper.createCarForCarage(cp, Singleton<DaoManager>.Instance._mountDao._playerls[carId]._prefab);
            _car.transform.parent = _carPos;
            _rotation.changeCar(_car.transform);
			//当车子换掉后，需要修正车的光面Layer和光面列表
			updateCarLayer();
			updateLightAlphaList();
        }

		/// <summary>
		/// Puts the car and each active descendant on LAYER_SHOWCAR. GetComponentsInChildren
		/// without includeInactive skips inactive children.
		/// </summary>
		private void updateCarLayer(){
			_car.transform.gameObject.layer = LayerManager.LAYER_SHOWCAR;
			foreach(Transform t in _car.transform.GetComponentsInChildren<Transform>()){
				t.gameObject.layer = LayerManager.LAYER_SHOWCAR;
			}
		}


        /// <summary>
        /// 更新车灯光面Alpha列表（无需每帧调用，当车子结构改变时调用）
        /// </summary>
        public void updateLightAlphaList() {
            // A change made through sharedMaterial is seen by every renderer using that material,
            // so the old entries are given back their stored alpha before the maps are cleared and
            // forgotten.
            restoreLightAlpha(_lightAlphaForwardMap);
            restoreLightAlpha(_lightAlphaBackMap);
            _lightAlphaForwardMap.Clear();
            _lightAlphaBackMap.Clear();

            // Only renderers under a child named "AlphaForward" count as front lights. A car
            // without that child leaves the front map empty, so front fading then does nothing.
            GameObject alphaForward = MonoUtil.findChildGameObject(_car, "AlphaForward");
            if (alphaForward != null) {
                Transform alphaForwardTransform = alphaForward.transform;
                if (alphaForwardTransform != null) {
                    Renderer[] renderers = alphaForwardTransform.GetComponentsInChildren<Renderer>();
                    if (renderers != null && renderers.Length > 0) {
                        for (int i = 0; i < renderers.Length; i++) {
                            Renderer renderer = renderers[i];
                            // Materials without "_TintColor" are skipped. The ContainsKey check
                            // stops Dictionary.Add from throwing when two renderers share a
                            // material.
                            if (renderer.sharedMaterial.HasProperty("_TintColor") && !_lightAlphaForwardMap.ContainsKey(renderer.sharedMaterial)) {
                                // The base alpha is read before any fading; previously faded
                                // materials are put back to their base alpha before the lists are
                                // rebuilt.
                                _lightAlphaForwardMap.Add(renderer.sharedMaterial, renderer.sharedMaterial.GetColor("_TintColor").a);
                            }
                        }
                    }
                }
            }

            GameObject alphaBack = MonoUtil.findChildGameObject(_car, "AlphaBack");
            if (alphaBack != null) {
                Transform alphaBackTransform = alphaBack.transform;
                if (alphaBackTransform != null) {
                    Renderer[] renderers = alphaBackTransform.GetComponentsInChildren<Renderer>();
                    if (renderers != null && renderers.Length > 0) {
                        for (int i = 0; i < renderers.Length; i++) {
                            Renderer renderer = renderers[i];
                            if (renderer.sharedMaterial.HasProperty("_TintColor") && !_lightAlphaBackMap.ContainsKey(renderer.sharedMaterial)) {
                                _lightAlphaBackMap.Add(renderer.sharedMaterial, renderer.sharedMaterial.GetColor("_TintColor").a);
                            }
                        }
                    }
                }
            }

            // Applies the fade at once, so a new car shows the right glow even when update is not
            // driving it, as with type 4.
            updateForwardLightAlpha();
            updateBackLightAlpha();
        }

        private void restoreLightAlpha(Dictionary<Material, float> map) {
            foreach (KeyValuePair<Material, float> kvp in map) {
                Color color = kvp.Key.GetColor("_TintColor");
                color.a = kvp.Value;
                kvp.Key.SetColor("_TintColor", color);
            }
        }

        /// <summary>
        /// 更新车灯前面光面alpha
        /// </summary>
        private void updateForwardLightAlpha() {
            // Vector3.Angle returns 0 to 180 degrees, and only the part above 90 becomes a factor
            // from 0 to 1. At 180 (car front pointing against the camera's view, i.e. toward it),
            // Clamp(90, 0, 90) / 90 = 1, giving full base alpha. At 135 the factor is 45 / 90 =
            // 0.5. Any angle up to 90 gives 0, which hides the front glow.
            Vector3 direction = _car.transform.forward;
            float angle = Vector3.Angle(direction, _camera.transform.forward);
            angle = Mathf.Clamp(angle - 90, 0, 90);
            float i = angle / 90;
            foreach (KeyValuePair<Material, float> kvp in _lightAlphaForwardMap) {
                Color color = kvp.Key.GetColor("_TintColor");
                // Scaling the stored base rather than the current alpha keeps calls made every
                // frame from compounding the fade.
                color.a = kvp.Value * i;
                kvp.Key.SetColor("_TintColor", color);
            }
        }

        /// <summary>
        /// 更新车灯后面光面alpha
        /// </summary>
        private void updateBackLightAlpha() {
            // Same mapping with the forward vector reversed, so rear lights reach full alpha when
            // the back of the car faces the camera.
            Vector3 direction = _car.transform.forward * -1;
            float angle = Vector3.Angle(direction, _camera.transform.forward);
            angle = Mathf.Clamp(angle - 90, 0, 90);
            float i = angle / 90;
            foreach (KeyValuePair<Material, float> kvp in _lightAlphaBackMap) {
                Color color = kvp.Key.GetColor("_TintColor");
                color.a = kvp.Value * i;
                kvp.Key.SetColor("_TintColor", color);
            }
        }
		/// <summary>
		/// Does nothing before the first car exists, or for type 4. Otherwise it rotates first,
		/// then refades using the new orientation.
		/// </summary>
		public void update(float dt) {
			if (!_isNeedRotation) {
				return;
			}
			if (_car != null) {
				_rotation.update();
				updateForwardLightAlpha();
				updateBackLightAlpha();
			}
		}

        /// <summary>
        /// Needs a car created by a changeCar* method first. update checks only for null, so a
        /// hidden car is still rotated.
        /// </summary>
        public void show(bool isShow) {
            _car.SetActive(isShow);
        }

        /// <summary>
        /// activeInHierarchy is also false when a parent, such as the mount, is inactive, even if
        /// the car itself is active.
        /// </summary>
        public bool isShow() {
            return _car.activeInHierarchy;
        }
    }
}
