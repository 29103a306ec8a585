/*
 * Turns button mode off, returns to the play menu and saves both the mode and a click counter; the
 * tips object hides once that counter reaches two.
 */
using UnityEngine;

public class ButtonModeButton : MonoBehaviour {
    public GameObject tips;

	void Start () {
        // Checked at start too, so tips stay hidden in later sessions once two clicks are saved.
        if (GameData.clickModeButtonTimes >= 2)
        {
            tips.SetActive(false);
        }
	}
	
    public void OnClick()
    {
        MenuRootController.instance.ChangeCurrentType (MenuType.PLAY);
        GameData.isButtonMode = false;
        CommonUtil.SetDataBool("isButtonMode", GameData.isButtonMode);
        GameData.clickModeButtonTimes++;
        CommonUtil.SetDataInt("clickModeButtonTimes", GameData.clickModeButtonTimes, true);
        if (GameData.clickModeButtonTimes >= 2)
        {
            tips.SetActive(false);
        }
    }
}
