using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the menus as children named after their MenuType. Shown menus form a history; the first
/// one (the main menu) stays at the bottom.
/// </summary>
public class MenuRootController : MonoBehaviour
{
    public static MenuRootController instance;
    // Full-screen blocker shown while an animation plays, so no menu takes clicks.
    public GameObject unClickLayer;

    private List<MenuType> history = new List<MenuType>();

    void Awake()
    {
        instance = this;
    }

    public MenuType currentType()
    {
        return history.Count > 0 ? history[history.Count - 1] : MenuType.MAIN;
    }

    public void ShowMenu(MenuType type)
    {
        int index = history.IndexOf(type);
        if (index >= 0)
        {
            while (history.Count > index + 1)
            {
                SetMenuActive(history[history.Count - 1], false);
                history.RemoveAt(history.Count - 1);
            }
        }
        else
        {
            if (history.Count > 0)
            {
                SetMenuActive(currentType(), false);
            }
            history.Add(type);
        }
        SetMenuActive(type, true);
    }

    public void BackMenu(bool playSound)
    {
        if (playSound)
        {
            SoundManager.instance.PlayButtonClickEffect();
        }
        if (history.Count <= 1)
        {
            return;
        }
        SetMenuActive(currentType(), false);
        history.RemoveAt(history.Count - 1);
        SetMenuActive(currentType(), true);
    }

    /// <summary>
    /// Hides every menu and forgets the history down to the first menu, which is not shown again
    /// until a later BackMenu or ShowMenu.
    /// </summary>
    public void ClearMenu()
    {
        foreach (MenuType type in Enum.GetValues(typeof(MenuType)))
        {
            SetMenuActive(type, false);
        }
        if (history.Count > 1)
        {
            history.RemoveRange(1, history.Count - 1);
        }
    }

    /// <summary>
    /// Records the type as the current menu without showing or hiding anything.
    /// </summary>
    public void ChangeCurrentType(MenuType type)
    {
        if (history.Count > 0)
        {
            history[history.Count - 1] = type;
        }
        else
        {
            history.Add(type);
        }
    }

    public void SetUnClickLayer()
    {
        unClickLayer.SetActive(true);
    }

    public void SetClickLayer()
    {
        unClickLayer.SetActive(false);
    }

    private void SetMenuActive(MenuType type, bool active)
    {
        Transform menu = transform.Find(type.ToString());
        if (menu != null)
        {
            menu.gameObject.SetActive(active);
        }
    }
}
