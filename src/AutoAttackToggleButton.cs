/*
 * Shows the saved auto-attack flag on a toggle every frame, and on click flips and saves that
 * flag, except in the guide scene.
 */
using UnityEngine;

public class AutoAttackToggleButton : MonoBehaviour
{
    public UIToggle toggle;

    void Update()
    {
        toggle.value = GameData.isAutoAttack;
    }

    void OnClick()
    {
        if (GameData.isInGuideScene)
        {
            return;
        }

        GameData.isAutoAttack = GameData.isAutoAttack ? false : true;
        CommonUtil.SetDataBool("isAutoAttack", GameData.isAutoAttack);
    }
}
