namespace Race
{
    /// <summary>
    /// RGB split screen filter on the main camera; the amount sets how far the channels split.
    /// </summary>
    public interface IRGBSplitFilter
    {
        void setEnable(bool isEnable);

        bool isEnable();

        void setAmount(float amount);

        float getAmount();
    }
}
