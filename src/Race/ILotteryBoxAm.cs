/*
 * Declares callbacks and handler setters for the lottery animation and the award display; both
 * setters take OpenBoxView.LotteryAmHandler.
 */
using Common.Tools.StringTools;
using GDGeek;
using UnityEngine;
namespace Race
{
     //抽奖图形接口化
    public interface ILotteryBoxAm
    {
        void lotteryAmCallBack();
        void setDelete(OpenBoxView.LotteryAmHandler hander);
        void awardShowCallBack();
        void setAwardDelete(OpenBoxView.LotteryAmHandler hander);
    }

}
