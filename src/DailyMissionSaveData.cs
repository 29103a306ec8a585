/// <summary>
/// Pairs a daily slot's saved progress with the index of the template it uses in DailyMissions.
/// </summary>
public class DailyMissionSaveData
{
    public int missionIndex;  //任务索引
    public MissionSaveData missionData;
}
