/*
 * Keeps exactly one garage motor active and records which one it is. Every way of changing the
 * selection goes through Show, which switches the active object, stores the motor's id in
 * GameData, the profile and the store, and sets IsMoving for moveTime seconds. Lookups by id go
 * through PositionOf.
 */
using UnityEngine;

/// <summary>
/// The garage's motors, one shown at a time. showIndex is the position in motors; a motor's
/// motorIndex is its real id.
/// </summary>
public class MotorShowController : MonoBehaviour
{
    public static MotorShowController instance;

    public MotorData[] motors;
    public GameObject updateGlow;
    public int showIndex;
    public float moveTime = 0.3f;
    [HideInInspector]
    public bool IsMoving;

    void Awake()
    {
        instance = this;
    }

    public MotorData SelectedMotor()
    {
        return motors[showIndex];
    }

    /// <summary>
    /// An id that matches no motor gives the motor at position 0.
    /// </summary>
    public MotorData GetMotorDataFromBack(int motorIndex)
    {
        return motors[PositionOf(motorIndex)];
    }

    public void ShowByRealIndex(int motorIndex)
    {
        Show(PositionOf(motorIndex));
    }

    public void ShowNext()
    {
        Show((showIndex + 1) % motors.Length);
    }

    public void ShowPrevious()
    {
        // Adding the length before taking the remainder keeps the index from going negative; with
        // 5 motors, position 0 goes to 4.
        Show((showIndex + motors.Length - 1) % motors.Length);
    }

    /// <summary>
    /// Shows the motor saved as the last one shown.
    /// </summary>
    public void resetMotors()
    {
        ShowByRealIndex(GameData.motorShowIndex);
    }

    /// <summary>
    /// Shows the last motor in the row that is unlocked.
    /// </summary>
    public void ShowLastUnLock()
    {
        // Each motor's Update is called before its isLock flag is read. If no motor is unlocked,
        // nothing changes.
        for (int i = motors.Length - 1; i >= 0; i--)
        {
            motors[i].Update();
            if (!motors[i].isLock)
            {
                Show(i);
                return;
            }
        }
    }

    public void ShowMotorFront()
    {
        SelectedMotor().transform.localRotation = Quaternion.identity;
    }

    public void ShowUpdateGlow()
    {
        updateGlow.SetActive(true);
        CancelInvoke("HideUpdateGlow");
        Invoke("HideUpdateGlow", 2f);
    }

    private void HideUpdateGlow()
    {
        updateGlow.SetActive(false);
    }

    private void Show(int index)
    {
        // A new Show while a move is in progress restarts the moveTime timer.
        IsMoving = true;
        showIndex = index;
        for (int i = 0; i < motors.Length; i++)
        {
            motors[i].gameObject.SetActive(i == index);
        }
        GameData.selectedMotor = SelectedMotor();
        GameData.motorShowIndex = UserAllInfo.allInfo.motorShowIndex = SelectedMotor().motorIndex;
        CommonUtil.SetDataInt("MotorShowIndex", GameData.motorShowIndex, true);
        CancelInvoke("EndMove");
        Invoke("EndMove", moveTime);
    }

    private void EndMove()
    {
        IsMoving = false;
    }

    /// <summary>
    /// Linear search; it returns the first match and falls back to 0.
    /// </summary>
    private int PositionOf(int motorIndex)
    {
        for (int i = 0; i < motors.Length; i++)
        {
            if (motors[i].motorIndex == motorIndex)
            {
                return i;
            }
        }
        return 0;
    }
}
