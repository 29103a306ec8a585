using UnityEngine;
using UI;

/// <summary>
/// Starts a draw of drawCount prizes. Each prize is picked from lotteryDatas by probability; its
/// count from the entry's lotteryLevelData, or for a motor its id from motorLotteryData. A single
/// draw is free when the lottery screen shows the free offer. A draw holds one motor at most, as the
/// awards are summed by type.
/// </summary>
public class LotteryStartButton : MonoBehaviour
{
    public LotteryType lotteryType;
    public int drawCount = 1;
    public CostInfo lotteryCostInfo = new CostInfo();
    public LotteryData[] lotteryDatas;

    void OnClick()
    {
        StartLottery();
    }

    public void StartLottery()
    {
        CostInfo cost = lotteryCostInfo;
        if (drawCount == 1 && IsFree())
        {
            cost = new CostInfo();
            cost.type = lotteryCostInfo.type;
            cost.value = 0;
        }
        cost.Cost(gameObject, delegate(bool isPaid)
        {
            Draw(cost);
        });
    }

    private void Draw(CostInfo cost)
    {
        LotteryAwardShowController.currentLotteryType = lotteryType;
        LotteryController.instance.lotteryAwardDatas.Clear();
        bool hasMotor = false;
        for (int i = 0; i < drawCount; i++)
        {
            LotteryData data = lotteryDatas[Pick(lotteryDatas, d => hasMotor && d.type == LotteryAwardType.Motor ? 0 : d.probabilities)];
            int count;
            if (data.type == LotteryAwardType.Motor)
            {
                count = data.motorLotteryData[Pick(data.motorLotteryData, m => m.probabilities)].motorId;
                hasMotor = true;
            }
            else if (data.lotteryLevelData.Length > 0)
            {
                count = data.lotteryLevelData[Pick(data.lotteryLevelData, l => l.probabilities)].lotteryLevelCount;
            }
            else
            {
                count = 1;
            }
            LotteryController.instance.lotteryAwardDatas.Add(new LotteryAwardData(data.type, count));
        }
        LotteryController.instance.CalculatAward(cost);
    }

    private bool IsFree()
    {
        GameObject free = lotteryType == LotteryType.GoldLottery ? LotteryController.instance.GoldLotteryFree : LotteryController.instance.DiamondLotteryFree;
        return free.activeSelf;
    }

    private static int Pick<T>(T[] items, System.Func<T, int> weight)
    {
        int total = 0;
        foreach (T item in items)
        {
            total += weight(item);
        }
        float roll = Random.value * total;
        for (int i = 0; i < items.Length; i++)
        {
            roll -= weight(items[i]);
            if (roll < 0)
            {
                return i;
            }
        }
        return items.Length - 1;
    }
}
