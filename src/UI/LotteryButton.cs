using UnityEngine;
using UI;

/// <summary>
/// The main menu's lottery button; also gives the hours between free draws.
/// </summary>
public class LotteryButton : MonoBehaviour
{
    public static LotteryButton instance;

    public float GoldFreeHour
    {
        get { return FunctionSwitchController.instance.FreeGoldLotteryTime; }
    }

    public float DiamondFreeHour
    {
        get { return FunctionSwitchController.instance.FreeDiamondLotteryTime; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnClick()
    {
        if (FunctionSwitchController.instance.IsLotteryOpened)
        {
            MenuRootController.instance.ShowMenu(MenuType.LOTTERY);
        }
    }
}
