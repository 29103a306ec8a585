/// <summary>
/// The guide steps; GuideExeMessage shows the child named after the value.
/// </summary>
public enum GuideType
{
    CLICK_WEAPON,
    CLICK_UPDATE_MOTOR,
    FINISH
}
