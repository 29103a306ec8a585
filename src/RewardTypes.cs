/// <summary>
/// Enums for daily rewards, lottery kinds and lottery awards, multi-rewards and spree payment ways.
/// Only the values are declared; their order sets their numbers.
/// </summary>
public enum DailyRewardType
{
    Gold,
    Diamond
}

public enum LotteryType
{
    GoldLottery,
    DiamondLottery
}

public enum LotteryAwardType
{
    Coin,
    Diamond,
    Motor,
    Weapon_Bat,
    Weapon_Chain,
    Weapon_Cactus,
    StartSprint,
    Reserve_Doubled,
    Shield,
    RevivalSprint,
    Performance,
    Missile,
    AddNitrogen
}

public enum MultiRewardType
{
    Gold,
    Diamond,
    Prop_Missile,
    Prop_StartSprint,
    Prop_Reserve_Double,
    Prop_Shield,
    Prop_RevivalSprint,
    Prop_Performance,
    Weapon_Cactus,
    Weapon_Chain,
    Weapon_Bat,
    Prop_AddNitrogen
}

public enum SpreeCostType
{
    DiamondBuy,
    RMBBuy,
    FirstSpree,
    FreeSpree,
    MonthSpree,
    AD
}
