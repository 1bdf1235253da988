namespace Race
{
    /// <summary>
    /// The role states that RoleBiz.roleStates returns, as RoleConstant codes. BUYED is the locked
    /// state (RoleConstant.IS_UNBUYED): the buy buttons show.
    /// </summary>
    public enum BuyRoleModel
    {
        CHOOSEDED = RoleConstant.IS_CHOOSED,
        BUYED_CANCHOOSE = RoleConstant.IS_UNCHOOSED,
        BUYED = RoleConstant.IS_UNBUYED,
    }
}
