/*
 * Loads the shader at Resources path Shaders/Background into a local when the component starts;
 * Update does nothing.
 */
using UnityEngine;
namespace Race
{
    public class TestShader : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            //查看material shader
            Shader shader = Resources.Load<Shader>("Shaders/Background");
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
