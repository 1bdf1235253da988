// Stand-in for the particle pack's SS_CameraFade: a full-screen colour fade. Nothing is drawn;
// the fade runs its time on the frame loop and then calls its completion action.
using System;
using UnityEngine;

public class SS_CameraFade : MonoBehaviour
{
    float _end;
    Action _onComplete;

    public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onComplete = null)
    {
        SS_CameraFade fade = new GameObject("SS_CameraFade").AddComponent<SS_CameraFade>();
        fade._end = Time.time + delay + duration;
        fade._onComplete = onComplete;
    }

    void Update()
    {
        if (Time.time < _end) return;
        Destroy(gameObject);
        _onComplete?.Invoke();
    }
}
