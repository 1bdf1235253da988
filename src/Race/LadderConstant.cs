namespace Race
{
    /// <summary>
    /// The ladder special-item slots: keys of LadderEntity._itemDic, equal to the commodity ids of
    /// System/commodity_data.xd (CommodityDao.RAGE, GHOST, BOSSY).
    /// </summary>
    public class LadderConstant
    {
        public const short RageId = CommodityDao.RAGE;
        public const short GhostId = CommodityDao.GHOST;
        public const short BossyId = CommodityDao.BOSSY;
    }
}
