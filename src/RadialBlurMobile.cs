/*
 * Applies a radial blur to the camera image at one-eighth resolution through a shader material.
 * Start finds the shader, turns the component off when the device or shader can't run it, then
 * builds the material. OnRenderImage feeds the two tunable values into that material each frame.
 * OnDisable destroys the material, and setEnable rebuilds it before turning the component back on.
 */
using UnityEngine;
using Race;
/// <summary>
/// 径向模糊后处理（移动端），在1/8分辨率下采样
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Camera/RadialBlur(Mobile)")]
public class RadialBlurMobile : MonoBehaviour,IRadialBlur
{
	
	public Shader _radialBlurShader;
	private Material _radialBlurMaterial;
	
	[Range(0.0f, 1.0f)]
	public float _sampleDist = 0.17f;
	
	[Range(1.0f, 5.0f)]
	public float _sampleStrength = 2.09f;
	private void Start()
	{
		findShader();
		// Must follow findShader, since the support check reads isSupported on the shader. On
		// failure the component disables itself, but Start still goes on to create the material
		// when the shader was found.
		checkSupport();
		createMaterial();
    }
    private void findShader()
    {
        if (!_radialBlurShader)
        {
            _radialBlurShader = Shader.Find("ChallengeCar/PostEffect/RadialBlur(Mobile)");

        }
    }
	private void createMaterial()
	{
		if (!_radialBlurMaterial && _radialBlurShader)
		{
			_radialBlurMaterial = new Material(_radialBlurShader);
			_radialBlurMaterial.hideFlags = HideFlags.HideAndDontSave;
		}
	}	
	private bool supported()
	{
		return SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures && _radialBlurShader != null && _radialBlurShader.isSupported;
	}
	
    private bool checkSupport() 
    {
        if (!supported()) {
            enabled = false;
            return false;
        }

        return true;   
    }
	
	// not called when: render scene into rendertexture, enabled == false, or (editor) scene view is open
	
	void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{
		// A zero distance or strength passes the image through unchanged and takes no temporaries.
		if (_sampleDist == 0.0f || _sampleStrength == 0.0f) {
            Graphics.Blit(sourceTexture, destTexture);
            return;
        }
		
		// Integer division, e.g. a 1920x1080 source gives 240x135 buffers.
		int rtW = sourceTexture.width / 8;
		int rtH = sourceTexture.height / 8;
		
		_radialBlurMaterial.SetFloat("_SampleDist", _sampleDist);
		_radialBlurMaterial.SetFloat("_SampleStrength", _sampleStrength);
		
		RenderTexture rt1 = RenderTexture.GetTemporary(rtW, rtH, 0, RenderTextureFormat.Default);
		rt1.filterMode = FilterMode.Bilinear;
		Graphics.Blit(sourceTexture, rt1);
		
		RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, RenderTextureFormat.Default);
		rt2.filterMode = FilterMode.Bilinear;
		Graphics.Blit(rt1, rt2, _radialBlurMaterial, 0);
		Graphics.Blit(rt2, destTexture);

		RenderTexture.ReleaseTemporary(rt1);
		RenderTexture.ReleaseTemporary(rt2);
	}
	
	public void OnDisable()
	{
		if (_radialBlurMaterial)
			DestroyImmediate(_radialBlurMaterial);
	}


    public void setStrength(float strength)
    {
        _sampleStrength = strength;
    }
    public void setEnable(bool isEnable)
    {
        // Start runs only once, so after OnDisable has destroyed the material it is rebuilt here.
        // Unity's null check reports a destroyed material as null.
        if (_radialBlurMaterial == null)
        {
            _radialBlurMaterial = new Material(_radialBlurShader);
            _radialBlurMaterial.hideFlags = HideFlags.DontSave;
        }
        enabled = isEnable;
    }
}
