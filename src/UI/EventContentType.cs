namespace UI
{
    /// <summary>
    /// Event goal kinds; the server sends them as numbers in this order.
    /// </summary>
    public enum EventContentType
    {
        AddUpLogin,
        ContinuousLogin,
        AddUpStar,
        AddUpRecharge,
        AddUpRechargeGold,
        AddUpExchangeGold,
        AddUpCostDiamond,
        AddUpCostGold,
        AddUpDailyTask,
        AddUpTask,
        UnLockMotor,
        UpdateMaxMotor
    }
}
