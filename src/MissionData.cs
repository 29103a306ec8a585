/*
 * Binds one mission template to its saved record. For AddUp missions, Update copies level, count
 * and state from GameData.missionDatas[missionIndex] on Start, on enable and every frame.
 * UpdateExeCount then replaces the saved count with the matching non-daily counter from
 * MissionDataCollector and sets Done or Undone in both GameData and UserAllInfo. Other mission
 * types are left untouched.
 */
using UnityEngine;

/// <summary>
/// 任务数据部分（任务状态、任务是否完成）
/// </summary>
public class MissionData : MonoBehaviour
{
    public int missionIndex;
    public string missionName;
    public MissionType type;
    public int missionLevel;
    public int exeCount;
    /// <summary>
    /// Indexed by missionLevel, so it needs an entry for every level the saved data can reach.
    /// </summary>
    public MissionInfo[] missinInfo;
    void Start()
    {
        Update();
    }

    void OnEnable()
    {
        Update();
    }

    void Update()
    {
        if (type == MissionType.AddUp)
        {
            if (GameData.missionDatas == null)
            {
                return;
            }
            missionLevel = GameData.missionDatas[missionIndex].missionLevel;
            exeCount = GameData.missionDatas[missionIndex].exeCount;
            // Only the info entry for the current level receives the saved state.
            missinInfo[missionLevel].state = GameData.missionDatas[missionIndex].state;
        }
    }

    public void UpdateExeCount()
    {
        // Syncs missionLevel first, so the switch reads the info entry for the saved level.
        Update();
        if (GameData.missionDatas == null)
        {
            return;
        }
        if (type == MissionType.AddUp)
        {         
            // Types without a case keep their count unchanged.
            switch (missinInfo[missionLevel].type)
            {
                case MissionInfoType.PassLevel:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.passLevelCount;
                    break;
                case MissionInfoType.BuyProp:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.buyPropCount;
                    break;
                case MissionInfoType.UpdateMotor:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.updateMotorCount;
                    break;
                case MissionInfoType.GetCoin:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.coinGetCount;
                    break;
                case MissionInfoType.Roller:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.rollerCount;
                    break;
                case MissionInfoType.Spiral:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.spiralCount;
                    break;
                case MissionInfoType.Knocked:
                    GameData.missionDatas[missionIndex].exeCount = MissionDataCollector.knockedCount;
                    break;
                default:
                    break;
            }

            if (GameData.missionDatas[missionIndex].state != MissionState.Received)
            {
                // Example: totalCount 10 with count 12 sets Done in both stores, while Received
                // keeps its state. No value is written to storage here.
                if (GameData.missionDatas[missionIndex].exeCount >= missinInfo[missionLevel].totalCount)
                {
                    GameData.missionDatas[missionIndex].state = MissionState.Done;
                    UserAllInfo.allInfo.missionDatas[missionIndex].state = MissionState.Done;
                }
                else
                {
                    GameData.missionDatas[missionIndex].state = MissionState.Undone;
                    UserAllInfo.allInfo.missionDatas[missionIndex].state = MissionState.Undone;
                }
            }       
        }
    }
}
