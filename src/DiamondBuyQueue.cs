using System;
using System.Collections.Generic;

/// <summary>
/// Purchases waiting for diamonds: each button queues its purchase before paying. A price paid at
/// once empties the queue; one short of diamonds stays queued, and after diamonds are bought
/// (a money payment) every waiting purchase the diamonds now cover is completed.
/// </summary>
public class DiamondBuyQueue
{
    public static DiamondBuyQueue instance = new DiamondBuyQueue();

    class Waiting
    {
        public int value;
        public Action buy;
    }

    List<Waiting> queue = new List<Waiting>();

    public void AddBuyGold(int value, BuyGoldButton button)
    {
        Add(value, button.CostSuccess);
    }

    public void AddBuyMotor(int value, BuyMotorButton button)
    {
        Add(value, button.CostSuccess);
    }

    public void AddAllUpdateUnit(int value, UI.AllUpdateMotorButton button)
    {
        Add(value, button.CostSuccess);
    }

    public void AddBuyProp(int value)
    {
        UI.DynamicPropData prop = UI.DynamicPropController.instance.GetSeletedDyanmicProp();
        if (prop != null)
            Add(value, () => prop.Cost());
    }

    public void RemoveAll()
    {
        queue.Clear();
    }

    public void PayWaiting()
    {
        List<Waiting> waiting = new List<Waiting>(queue);
        queue.Clear();
        foreach (Waiting item in waiting)
        {
            if (item.value <= CommonUtil.GetDataInt("DiamondCount", 20))
                item.buy();
            else
                queue.Add(item);
        }
    }

    void Add(int value, Action buy)
    {
        queue.Add(new Waiting { value = value, buy = buy });
    }
}
