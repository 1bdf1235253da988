/*
 * Applies a radial blur to the camera image each frame by passing sample distance and strength to
 * a material and blitting through it. setEnable creates the material from blurShader and switches
 * the component on or off; until it has run, frames are copied unchanged.
 */
using UnityEngine;
using Race;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class RadialBlur : MonoBehaviour,Race.IRadialBlur
{
    public Shader blurShader;
    private Material mat;
    private bool bActive;

    public float fSampleDist = 1.0f;
    [Range(0, 5)]
    public float fSampleStrength = 1.0f;

    public void setEnable(bool isEnable)
    {
        if (mat == null)
        {
            mat = new Material(blurShader);
            mat.hideFlags = HideFlags.DontSave;
        }
        bActive = isEnable;
        enabled = bActive;
    }
    public void setStrength(float strength)
    {
        fSampleStrength = strength;
    }
   

    void OnDestroy()
    {
        if (mat != null)
        {
            DestroyImmediate(mat);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (mat == null)
        {
            Graphics.Blit(source, destination);
            return;
        }
        mat.SetFloat("fSampleDist", fSampleDist);
        mat.SetFloat("fSampleStrength", fSampleStrength);
        Graphics.Blit(source, destination, mat);
    }
}
