using UnityEngine;

/// <summary>
/// One reward row of the event reward dialog.
/// </summary>
public class FinishedRewardItem : MonoBehaviour
{
    public UISprite rewardIcon;
    public UILabel reward;
}
