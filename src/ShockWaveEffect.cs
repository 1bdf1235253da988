/*
 * Draws a ripple over the camera image for one shockwave at a time. StartShockWave stores a world
 * position and speed, resets the elapsed time and schedules StopShockWave after the duration.
 * While active, each OnRenderImage advances the time, projects the position to 0–1 screen
 * fractions and passes these to the shader with the squared time. Otherwise the frame is copied
 * unchanged.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ShockWaveEffect : ImageEffectBase
{
    public float speed = 2;
    public float size = 0.15f;

    private Vector3 m_pos;
    private bool m_isActive;
    private Vector4 m_para;
    private float m_time;
    private Camera m_camera;

    // Use this for initialization
    void Start()
    {
        m_isActive = false;

        m_camera = GetComponent<Camera>();

        // z and w hold size and size scaled by aspect ratio, e.g. 0.15 on 1920x1080 gives w ≈
        // 0.267; both are fixed here, so later size or resolution changes are not picked up.
        m_para = new Vector4(0.5f, 0.5f, size, size * m_camera.pixelWidth / m_camera.pixelHeight);
        m_time = 0;
    }

    public bool isActive()
    {
        return m_isActive;
    }

    public void StartShockWave(Vector3 pos, float speed, float duration)
    {
        // Cancelling the pending stop first gives a restarted wave its full duration instead of
        // ending on the earlier call's timer.
        CancelInvoke("StopShockWave");

        m_pos = pos;

        this.speed = speed;

        m_time = 0;
        m_isActive = true;

        Invoke("StopShockWave", duration);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if(m_isActive)
        {
            m_time += Time.deltaTime * speed;

            Vector3 v = m_camera.WorldToScreenPoint(m_pos);

            // e.g. screen x 960 on a 1920-wide camera gives 0.5.
            m_para.x = v.x / m_camera.pixelWidth;
            m_para.y = v.y / m_camera.pixelHeight;

            material.SetVector("_Para", m_para);

            // e.g. speed 2 after 0.5 s gives m_time 1, so _Elapsed is 1.
            material.SetFloat("_Elapsed", m_time*m_time);
            Graphics.Blit(source, destination, material);
        }
        else
            Graphics.Blit(source, destination);
    }

    void OnDisable()
    {
        // The timer is dropped and the wave ends with it.
        CancelInvoke("StopShockWave");
        m_isActive = false;
    }

    void StopShockWave()
    {
        m_isActive = false;
    }
}
