public enum MissionType
{
    AddUp,
    Daily
}

public enum MissionInfoType
{
    PassLevel,
    BuyProp,
    UpdateMotor,
    GetCoin,
    Roller,
    Spiral,
    Knocked
}

// Stored as its number ("Mission"+i+"State"), so the order must not change.
public enum MissionState
{
    Undone,
    Done,
    Received
}

public enum MissionRewardType
{
    Gold,
    Diamond
}
