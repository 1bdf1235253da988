/*
 * Declares control over CG playback: play, stop, pause, a finish callback and a handler.
 */
using GDGeek;
using UnityEngine;


namespace Race
{
    //接口化见证CG动画
    public interface ICGPlayer
    {
        void playCG();
        void stopCG();
        void pauseCG();
        void playFinshCallback();
        void setDelegate(CGView.PlayerHandler handler);
    }
}
