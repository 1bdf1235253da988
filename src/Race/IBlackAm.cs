/*
 * Declares callbacks and handler setters for three animation kinds; setDelete is overloaded by
 * handler type.
 */
using UnityEngine;

namespace Race
{
    public interface IBlackAm
    {
        void blackCallBack();
        void setDelete(GarageView.BlackAmHandler hander);
        void modCallBack();
        void setDelete(GarageView.ModBlackAmHandler hander);
        void modOutCallBack();
        void setModOutDelete(GarageView.ModModOutBlackAmHandler hander);
    }
}
