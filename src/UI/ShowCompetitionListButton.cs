using UnityEngine;

/// <summary>
/// Opens the competition list; isEnter records that the competition screens were entered
/// through the list.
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
        isEnter = true;
        MenuRootController.instance.ShowMenu(MenuType.COMPETITIONLIST);
    }
}
