/*
 * Shows short HUD tips and two standing warnings. Count tips read the selected level's counter at
 * the time of the call, so the counter must be raised before the call. Each tip hides itself after
 * tipTime seconds, restarting the timer if shown again, while the missile warning stays until it
 * is set off.
 */
using UnityEngine;

/// <summary>
/// The race HUD's tips: collected stunts, coins and hits, eliminations, wrong way and missile
/// warning, all hidden at first. A tip hides itself after tipTime seconds.
/// </summary>
public class RaceInfoShow : MonoBehaviour
{
    public UILabel tipLabel;
    public GameObject errorWayTip;
    public GameObject warningTip;
    public float tipTime = 1.5f;

    /// <summary>
    /// Everything is hidden here, before any other code can show it.
    /// </summary>
    void Awake()
    {
        HideTip();
        HideErrorWayTip();
        ShowWarningTip(false);
    }

    public void ShowCollectRoller()
    {
        ShowTip("翻滚 x" + GameData.selectedLevel.RollerCount);
    }

    public void ShowCollectSpiral()
    {
        ShowTip("螺旋 x" + GameData.selectedLevel.SpiralCount);
    }

    public void ShowCollectKnocked()
    {
        ShowTip("击倒 x" + GameData.selectedLevel.KnockedCount);
    }

    public void ShowCollectDamage()
    {
        ShowTip("受到伤害 x" + GameData.selectedLevel.DamageCount);
    }

    public void ShowCollectGetCoin()
    {
        ShowTip("金币 x" + GameData.selectedLevel.GetCoinCount);
    }

    public void ShowEliminateTip(int rankCount, bool isKilled)
    {
        // A killed player gets a fixed message; otherwise the message includes the eliminated
        // place.
        ShowTip(isKilled ? "你被淘汰了！" : "第" + rankCount + "名被淘汰！");
    }

    public void ShowErrorWayTip()
    {
        errorWayTip.SetActive(true);
        CancelInvoke("HideErrorWayTip");
        Invoke("HideErrorWayTip", tipTime);
    }

    public void ShowWarningTip(bool isShow)
    {
        warningTip.SetActive(isShow);
    }

    /// <summary>
    /// One label serves all tips, so a new tip replaces the previous text and restarts the tipTime
    /// countdown.
    /// </summary>
    private void ShowTip(string text)
    {
        tipLabel.text = text;
        tipLabel.gameObject.SetActive(true);
        CancelInvoke("HideTip");
        Invoke("HideTip", tipTime);
    }

    private void HideTip()
    {
        tipLabel.gameObject.SetActive(false);
    }

    private void HideErrorWayTip()
    {
        errorWayTip.SetActive(false);
    }
}
