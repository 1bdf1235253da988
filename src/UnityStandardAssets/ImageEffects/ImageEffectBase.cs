/*
 * Base class for camera image effects, defined twice with the same body: once in
 * UnityStandardAssets.ImageEffects and once in the global namespace. Start switches the component
 * off when image effects or the shader are not supported. The material property builds one hidden
 * material from the shader on first use. OnDisable destroys that material, so the next access
 * builds a new one.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [RequireComponent (typeof(Camera))]
    [ AddComponentMenu ("")]
    public class ImageEffectBase : MonoBehaviour 
    {
    	public Shader shader;


        protected virtual void Start()
        {
            // Disable if we don't support image effects
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }

            // Disable the image effect if the shader can't
            // run on the users graphics card
            if (!shader || !shader.isSupported)
                enabled = false;
        }

        protected Material material 
        {
            get 
            {
                if (m_Material == null) 
                {
                    m_Material =  new Material(shader);
                    // HideAndDontSave keeps the material out of the hierarchy and scene saves, and
                    // Unity won't unload it, so OnDisable frees it by hand.
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Material;
            }
        }
        private Material m_Material;

        protected virtual void OnDisable()
            {
            if( m_Material )
            	{
	                    // DestroyImmediate also works in edit mode; afterwards m_Material compares
	                    // equal to null, so the getter rebuilds it.
	                    DestroyImmediate(m_Material);
                }
            }
    }
}

[RequireComponent (typeof(Camera))]
[AddComponentMenu ("")]
public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material m_Material;

    protected virtual void Start()
    {
        // Turn the effect off when image effects or the shader are unsupported
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!shader || !shader.isSupported)
            enabled = false;
    }

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                // Built lazily, so the shader must be assigned before the first access.
                m_Material = new Material(shader);
                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }
}
