// The number is the prop's index in the save ("Prop"+i+"Count").
public enum PropType
{
    StartSprint = 1,
    Reserve = 2,
    Shield = 3,
    RevivalSprint = 4,
    Performance = 5,
    Missile = 6,
    AddNitrogen = 7
}

[System.Serializable]
public class PropInfo
{
    public PropType type;
}

/// <summary>
/// One prop as the shop shows it.
/// </summary>
[System.Serializable]
public class PropData
{
    public int propIndex;
    public string propName;
    public string propIconName;
    public PropInfo propInfo;
    public CostInfo buyCost;
}

public class PropSaveData
{
    public int propCount;
}

/// <summary>
/// What the props chosen for the race do in it.
/// </summary>
public class SelectedProp
{
    public bool isCoin;
    public float coinValue;
    public bool isStartSprint;
    public float startSprintTime;
    public bool isRevivalSprint;
    public float revivalSprintTime;
}
