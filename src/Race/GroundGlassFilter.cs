/*
 * Blurs the camera image a single time: when enabled, OnRenderImage shrinks the frame, runs
 * repeated two-way blur blits and draws the result. It then hands the blurred texture to the
 * registered callback and switches the component off. Callers register a callback with setCallback
 * and start another blur with setEnable(true). setSupport(false) skips the blur and passes a
 * full-size copy of the frame instead. The material is created lazily and destroyed on disable, so
 * the getter builds it again on next use.
 */
using UnityEngine;
using Race;

namespace Race
{
    [ExecuteInEditMode]
    public class GroundGlassFilter : UnityStandardAssets.ImageEffects.PostEffectsBase, IGroundGlassFilter
    {
        public float _blurRadius = 1f;
        public int _downSample = 1;
        public int _iteration = 4;

        public Shader _curShader;
        private Material _curMaterial;

        private bool _isEnable = false;
        private ShaderManager.TextureCallback _callback;

		private bool _isSupport = true;

        public Material material
        {
            get
            {
                if (_curMaterial == null)
                {
                    _curMaterial = new Material(MonoSingleton<PrefabPool>.Instance.getPrefab<Shader>("Shaders/GroundGlass"));
                    _curMaterial.hideFlags = HideFlags.HideAndDontSave;
                }
                return _curMaterial;
            }
        }

        void Start()
        {
            _isEnable = true;
            _curMaterial = material;
        }

        bool isCanFliter()
        {
            bool isCanCheck = true;
            if (!SystemInfo.supportsImageEffects)
            {
                isCanCheck = false;
            }

            if (_curShader != null && !_curShader.isSupported)
            {
                isCanCheck = false;
            }
            return isCanCheck;
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // When image effects are unsupported the frame passes through unchanged.
            if (!isCanFliter())
            {
                Graphics.Blit(source, destination);
                return;
            }

            if (enabled)
            {
				if (_isSupport) {
					// Each shift halves both sides, so a 1920x1080 frame with _downSample 1 gives
					// 960x540.
					RenderTexture buffer0 = RenderTexture.GetTemporary (source.width >> _downSample, source.height >> _downSample, 0, source.format);
					RenderTexture buffer1 = RenderTexture.GetTemporary (source.width >> _downSample, source.height >> _downSample, 0, source.format);
					Graphics.Blit (source, buffer0);

					// Each iteration blurs twice and ends back in buffer0, so 4 iterations give 8
					// blur passes.
					for (int i = 0; i < _iteration; i++) {
						material.SetFloat ("_BlurRadius", _blurRadius);
						Graphics.Blit (buffer0, buffer1, material);
						Graphics.Blit (buffer1, buffer0, material);
					}

					Graphics.Blit (buffer0, destination);
					if (_callback != null) {
						// The callback receives buffer0 itself; only buffer1 is returned to the
						// pool here.
						_callback (buffer0);
					}
					// Disabling after one frame means each setEnable(true) yields exactly one
					// blurred image.
					setEnable (false);
					RenderTexture.ReleaseTemporary (buffer1);
				} else {
					// Full-resolution copy with no blur.
					RenderTexture buffer0 = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
					Graphics.Blit(source, buffer0);
					if (_callback != null) 
					{
						_callback(buffer0);
					}
					setEnable(false);
				}
            }
        }

        void OnDisable()
        {
            if (_curMaterial != null)
            {
                DestroyImmediate(_curMaterial);
            }
        }

        public void setEnable(bool isEnable)
        {
            enabled = isEnable;
        }

        public void setCallback(ShaderManager.TextureCallback callback)
        {
            _callback = callback;
        }

        public void setSupport(bool isSupport)
        {
            _isSupport = isSupport;
        }
    }
}
