using UnityEngine;

/// <summary>
/// Opens the lottery menu and then picks a tab by setting toggles[0] and toggles[1] to opposite
/// values, so toggles needs at least two entries.
/// </summary>
public class LotteryBoardController : MonoBehaviour
{
    public MenuRootController rootController;
    public UIToggle[] toggles;

    private void ShowStore()
    {
        rootController.ShowMenu(MenuType.LOTTERY);
    }

    public void ShowGold()
    {
        ShowStore();
        toggles[0].value = false;
        toggles[1].value = true;
    }

    public void ShowDiamond()
    {
        ShowStore();
        toggles[0].value = true;
        toggles[1].value = false;
    }
}
