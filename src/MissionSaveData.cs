public class MissionSaveData
{
    public int missionLevel; //任务等级
    public int exeCount;     //任务执行数量
    /// <summary>
    /// A Received state is never recomputed from exeCount.
    /// </summary>
    public MissionState state;     //任务状态
}
