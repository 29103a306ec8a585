/*
 * Shows effects as on whenever they are not paused, and flips and saves the paused flag on click.
 */
using UnityEngine;

public class EffectToggleButton : MonoBehaviour
{
    public UIToggle toggle;

    void Update()
    {
        toggle.value = !GameData.isEffectPaused;
    }

    void OnClick()
    {
        GameData.isEffectPaused = GameData.isEffectPaused ? false : true;
        CommonUtil.SetDataBool("isEffectPaused", GameData.isEffectPaused);
    }
}
