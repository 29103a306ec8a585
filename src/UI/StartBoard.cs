/*
 * Whenever the board is enabled, or on request, the selected motor is refreshed and each unit's
 * grade label is filled in. The upgrade-all button shows only for an unlocked motor that is not
 * fully upgraded.
 */
using UnityEngine;

/// <summary>
/// The garage board with the selected motor's unit grades.
/// </summary>
public class StartBoard : MonoBehaviour
{
    public static StartBoard instance;

    public UILabel[] unitGradeLabels;
    public GameObject allUpdateButton;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UpdateMotorUpdateBoard();
    }

    public void UpdateMotorUpdateBoard()
    {
        MotorData motor = MotorShowController.instance.SelectedMotor();
        motor.Update();
        // Stops at the shorter of the label and unit arrays. The grade shown is one-based over the
        // grade count, e.g. unitGrade 2 with 5 grades shows 3/5.
        for (int i = 0; i < unitGradeLabels.Length && i < motor.motorUnits.Length; i++)
        {
            unitGradeLabels[i].text = (motor.motorUnits[i].unitGrade + 1) + "/" + motor.motorUnits[i].unitGradeInfos.Length;
        }
        allUpdateButton.SetActive(!motor.isLock && !motor.isAllUpdate());
    }
}
