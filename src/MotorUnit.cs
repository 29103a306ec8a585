public enum MotorType
{
    HaoJue,
    LiFan,
    ChuanQi,
    LinMu,
    YAMAHA,
    BenTian,
    HaLei,
    BaoMa,
    DaoQi,
    FaLaLi,
    ChuangZhanJi,
    DuKaBin,
    ChaoNeng,
    BianFuZhanChe,
    Lutesi
}

/// <summary>
/// One upgradable part of a motorbike; unitGradeInfos holds the price of each grade.
/// </summary>
[System.Serializable]
public class MotorUnit
{
    public int unitGrade;
    public UnitGradeInfo[] unitGradeInfos;
}

[System.Serializable]
public class UnitGradeInfo
{
    public CostInfo buyCost;
}
