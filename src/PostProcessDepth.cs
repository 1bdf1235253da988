/*
 * Asks this camera for a depth texture and passes every frame, also in edit mode, through mat, so
 * its shader can sample scene depth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessDepth : MonoBehaviour
{
    public Material mat;
    void Start () {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }

    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
    	Graphics.Blit (source, destination,mat);
    }
	

}
