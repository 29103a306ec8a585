/*
 * Holds one motor's stats, costs and upgradeable parts, and mirrors its saved state from
 * GameData.motorDatas at motorIndex. MotorSaveData is the saved shape of the lock, hire and part
 * state. Update copies the lock flag, part grades and hire count from that entry, and ends a hire
 * whose count has run out. The remaining-upgrade helpers compare each part's grade with its grade
 * table, and the diamond paths hand the purchase to Interface.
 */
using UnityEngine;

public class MotorSaveData
{
    public MotorUnit[] motorUnits;
    public bool isLock;
    public bool isHired;
    public int hiredTimes;
}
/// <summary>
/// 摩托车数值、解锁费用信息脚本
/// </summary>
public class MotorData : MonoBehaviour {
    public int motorIndex;
    public MotorType motorType;
    public string motorName;
    public int motorGrade;
    public MotorUnit[] motorUnits;
    public bool isLock;
    public CostInfo unLockCost;
    public bool isHired;
    public CostInfo hiredCost;
    public int hiredTimes;
    public CostInfo allUpdateCost;
    public CostInfo handselCost;
    public CostInfo promoCost;
    public bool isShowTip;

    /// <summary>
    /// NonSerialized keeps these current values out of Unity serialization, so each starts at 0
    /// when the component is created.
    /// </summary>
    [System.NonSerialized]
    public float CurrentEngineValue = 0;
    [System.NonSerialized]
    public float CurrentBrakeValue = 0;
    [System.NonSerialized]
    public float CurrentNitrogenValue = 0;
    [System.NonSerialized]
    public float CurrentTireValue = 0;
    [System.NonSerialized]
    public float CurrentMissRate = 0;

    void Start()
    {
        // Loads a prefab named after this GameObject from Resources and places it as a child at
        // zero local offset and rotation.
        GameObject prefab = Resources.Load<GameObject>(gameObject.name);
        GameObject model = Instantiate(prefab) as GameObject;
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        Update();
    }

    void OnEnable()
    {
        Update();
    }

    public void Update()
    {
        isLock = GameData.motorDatas[motorIndex].isLock;
        // Parts are matched by index, so the save entry needs at least as many parts as
        // motorUnits.
        for (int i = 0; i < motorUnits.Length; i++)
        {
            motorUnits[i].unitGrade = GameData.motorDatas[motorIndex].motorUnits[i].unitGrade;
        }
        hiredTimes = GameData.motorDatas[motorIndex].hiredTimes;
        // A hire with no uses left is ended: hiredTimes 0 with isHired true sets both the save
        // entry and the stored Motor{index}Hired flag to false, so isHired below reads false.
        if (hiredTimes <= 0 && GameData.motorDatas[motorIndex].isHired)
        {
            GameData.motorDatas[motorIndex].isHired = false;
            CommonUtil.SetDataBool("Motor" + motorIndex.ToString() + "Hired", false);
        }
        isHired = GameData.motorDatas[motorIndex].isHired;
    }

    public bool isAllUpdate()
    {
        return remainUpdateCount() == 0;
    }

    /// <summary>
    /// Calls Update first so grades are current; each part's top grade is unitGradeInfos.Length -
    /// 1, so 5 grade entries at grade 2 leave 2 upgrades.
    /// </summary>
    public int remainUpdateCount()
    {
        int result = 0;
        Update();
        for (int i = 0; i < motorUnits.Length; i++)
        {
            result += motorUnits[i].unitGradeInfos.Length - 1 - motorUnits[i].unitGrade;
        }
        return result;
    }

    /// <summary>
    /// Sums buyCost for every grade above the current one: a part at grade 2 with 5 entries adds
    /// the costs of entries 3 and 4. It does not call Update first.
    /// </summary>
    public int remainUpdateGold()
    {
        int result = 0;
        for (int i = 0; i < motorUnits.Length; i++)
        {
            for (int j = 0; j < motorUnits[i].unitGradeInfos.Length; j++)
            {
                if (j > motorUnits[i].unitGrade)
                {
                    result += motorUnits[i].unitGradeInfos[j].buyCost.value;
                }
            }
        }
        return result;
    }

    public void updateAllUnits()
    {
        for (int i = 0; i < motorUnits.Length; ++i)
        {
            // Reports to mission tracking how many grades each part gains, reading grades from
            // GameData rather than motorUnits.
            MissionDataCollector.CollectUpdateMotor(motorUnits[i].unitGradeInfos.Length - 1 - GameData.motorDatas[motorIndex].motorUnits[i].unitGrade);
        }
        // Reloads the diamond count from storage, with a default of 20, and passes the balance
        // left after allUpdateCost.
        GameData.diamondCount = CommonUtil .GetDataInt("DiamondCount" , 20);
        Interface.AllMotorUnitsLevelUpUseDiamond(motorIndex, GameData.diamondCount - allUpdateCost.value, null);
        UI.EventController.instance.CollectDataByType(UI.EventContentType.AddUpCostDiamond, allUpdateCost.value);
    }

    public void PromoSuccess()
    {
        GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
        // The gift, the success dialog and the sound run only inside the callback that Interface
        // invokes.
        Interface.DiamondUnlockMotor(GameData.diamondCount, motorIndex, (ondone1) =>
        {
            handselCost.GetHandsel();
            DialogRootController.instance.ShowDialog(DialogType.BuySuccess);
            SoundManager.instance.PlayBuySuccess();
        });
    }
}
