using UnityEngine;

/// <summary>
/// One reward row of the multiplayer result screen.
/// </summary>
public class MultiplayRewardItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel Count;
}
