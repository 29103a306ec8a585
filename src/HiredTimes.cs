/*
 * Each frame, shows or hides a hired badge and label for whichever motor the show controller has
 * selected, and writes that motor's remaining hire count into the label.
 */
using UnityEngine;

//已雇佣次数
public class HiredTimes : MonoBehaviour {
    public MotorShowController showController;
    public GameObject hiredBG;
    public UILabel hiredLabel;

    /// <summary>
    /// Last count written to the label; it starts at 0, so a first count of 0 leaves the label text
    /// unchanged.
    /// </summary>
    private int hiredTimes;

    private MotorData motorData;
	// Use this for initialization
	void Start () {
        // Runs the per-frame logic once at start so the badge matches the selected motor before
        // the first frame.
        Update();
	}
	
	// Update is called once per frame
	void Update () {
        UpdateCurrentMotor();

        if (motorData.isHired)
        {
            // SetActive is called only when the state differs, so the objects are not re-activated
            // every frame.
            if (!hiredBG.activeInHierarchy)
            {
                hiredBG.SetActive(true);
            }
            if (!hiredLabel.gameObject.activeInHierarchy)
            {
                hiredLabel.gameObject.SetActive(true);
            }

            // The text is rebuilt only when the count changes.
            if (hiredTimes != motorData.hiredTimes)
            {
                hiredTimes = motorData .hiredTimes;
                hiredLabel.text ="剩余" + motorData .hiredTimes + "次";
            }
        }
        else
        {
            if (hiredBG.activeInHierarchy)
            {
                hiredBG.SetActive(false);
            }
            if (hiredLabel.gameObject.activeInHierarchy)
            {
                hiredLabel.gameObject.SetActive(false);
            }

        }
	}

    private void UpdateCurrentMotor() 
    {
        // Asks the controller every frame; the cached reference changes only when a different
        // motor is selected.
        if (motorData != showController.SelectedMotor())
        {
            motorData = showController.SelectedMotor();
        }
    }
}
