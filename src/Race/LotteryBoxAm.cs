using UnityEngine;


namespace Race
{
    /// <summary>
    /// Stores two OpenBoxView handlers and calls them when the lottery animation or the award
    /// display reports that it has finished. The setters must run first, because calling an unset
    /// handler throws.
    /// </summary>
    public class LotteryBoxAm : MonoBehaviour, ILotteryBoxAm
    {
        public OpenBoxView.LotteryAmHandler delete;
        public OpenBoxView.LotteryAmHandler awardDelete;


        public void lotteryAmCallBack()
        {
            delete();
        }

        public void setDelete(OpenBoxView.LotteryAmHandler hander)
        {
            this.delete = hander;
        }

        public void awardShowCallBack()
        {
            awardDelete();
        }

        public void setAwardDelete(OpenBoxView.LotteryAmHandler hander)
        {
            this.awardDelete = hander;
        }
    }
}
