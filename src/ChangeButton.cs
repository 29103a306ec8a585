/*
 * Toggles auto-attack, saves it, and shows the matching auto or manual label; the manual attack
 * button is shown only while auto-attack is off.
 */
using UnityEngine;

public class ChangeButton : MonoBehaviour
{
    public UILabel showLabel;

    public GameObject attackButton;

	void Start()
    {
	
	}

    /// <summary>
    /// Refreshes the label on each enable, since the flag can also change elsewhere.
    /// </summary>
    void OnEnable()
    {
        if (GameData.isAutoAttack)
        {
            showLabel.text = "自动";
        }
        else
        {
            showLabel.text = "手动";
        }
    }

    void OnClick()
    {
        GameData.isAutoAttack = GameData.isAutoAttack ? false : true;
        CommonUtil.SetDataBool("isAutoAttack", GameData.isAutoAttack);
        // Hides the manual attack button whenever auto-attack turns on.
        attackButton.SetActive(!GameData.isAutoAttack);

        if (GameData.isAutoAttack)
        {
            showLabel.text = "自动";
        }
        else
        {
            showLabel.text = "手动";
        }
    }
}
