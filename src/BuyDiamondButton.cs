/*
 * Fills a diamond pack's labels from the data found for diamondId at start, and buys that pack on
 * click; with no data, the labels stay unset and clicks do nothing.
 */
using UnityEngine;

public class BuyDiamondButton : MonoBehaviour
{
    public int diamondId;

    public UILabel buyCountLabel;
    public UILabel handselCountLabel;
    public UILabel payCountLabel;

    public GameObject hotTag;

    private UI.DynamicDiamondData _data;

    void Start()
    {
        _data = UI.DynamicDiamondController.instance.GetDiamondDataById(diamondId);
        if (_data == null)
        {
            return;
        }

        buyCountLabel.text = "x" + _data.count;

        // The bonus is the share of diamonds above the base amount, value times YuanToDiamond,
        // rounded up; e.g. base 600 and count 660 show 10 percent, otherwise full price.
        if (_data.count > (_data.costInfo.value * CostInfo.YuanToDiamond))
        {
            handselCountLabel.text = "返利[FFF000]" + Mathf.CeilToInt((float)(100 * (_data.count - (_data.costInfo.value * CostInfo.YuanToDiamond)) / (_data.costInfo.value * CostInfo.YuanToDiamond))) + "%[-]";
        }
        else
        {
            handselCountLabel.text = "全价";
        }

        _data.costInfo.UpdateLabel(payCountLabel);

        hotTag.SetActive(_data.isHot);
    }

    public void OnClick()
    {
        if (_data == null)
        {
            return;
        }
        BuyDiamond();
    }

    public void BuyDiamond()
    {
        _data.Cost();
    }
}
