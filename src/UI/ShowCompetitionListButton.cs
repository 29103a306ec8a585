using UI;
using UnityEngine;

/// <summary>
/// Opens the competition list once enough stars open competitions, else the function tip tells how
/// many are still needed; isEnter records that the competition screens were entered through the list.
/// </summary>
public class ShowCompetitionListButton : MonoBehaviour
{
    public static ShowCompetitionListButton instance;

    [HideInInspector]
    public bool isEnter;

    void Awake()
    {
        instance = this;
    }

    void OnClick()
    {
        if (!FunctionSwitchController.instance.IsCompetitionModeOpened)
        {
            FunctionSwitchController.instance.IsSelectedCompetitionMode = true;
            DialogRootController.instance.ShowDialog(DialogType.FunctionTip);
            return;
        }
        isEnter = true;
        MenuRootController.instance.ShowMenu(MenuType.COMPETITIONLIST);
    }
}
