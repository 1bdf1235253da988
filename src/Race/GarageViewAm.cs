/*
 * Holds three garage-view delegates and forwards the IBlackAm callbacks to them. blackCallBack,
 * modCallBack and modOutCallBack each invoke the handler set through the matching setter, so that
 * handler must be set first.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

namespace Race
{
    public class GarageViewAm : MonoBehaviour, IBlackAm {
        public GarageView.BlackAmHandler delete;
        public GarageView.ModBlackAmHandler modDelete;
        public GarageView.ModModOutBlackAmHandler modOutDelete;

        public void blackCallBack()
        {
            delete();
        }

        public void setDelete(GarageView.BlackAmHandler hander)
        {
            delete = hander;
        }

        public void modCallBack()
        {
            modDelete();
        }

        /// <summary>
        /// This setDelete overload is chosen by delegate type and sets modDelete, not delete.
        /// </summary>
        public void setDelete(GarageView.ModBlackAmHandler hander)
        {
            modDelete = hander;
        }

        public void modOutCallBack()
        {
            modOutDelete();
        }

        public void setModOutDelete(GarageView.ModModOutBlackAmHandler hander)
        {
            this.modOutDelete = hander;
        }
    }
}
