namespace Race
{
    /// <summary>
    /// Logic scene ids as the guide data names them (a ConditionType.Secene parameter); they are
    /// the ScenceType values of LogicSceneManager._type.
    /// </summary>
    public enum LogicSceneType
    {
        TextbookRaceScene = (int)ScenceType.Race,
    }
}
