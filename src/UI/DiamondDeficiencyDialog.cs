using UnityEngine;
using UI;

/// <summary>
/// Tells how many diamonds are missing and offers the pack that covers them.
/// </summary>
public class DiamondDeficiencyDialog : MonoBehaviour
{
    public static int ShortDiamond;

    public UILabel labShortCount;

    void OnEnable()
    {
        labShortCount.text = ShortDiamond.ToString();
    }

    public void BuyDiamond()
    {
        DialogRootController.instance.CloseDialog();
        DynamicDiamondController.instance.GetDiamondDataByNeedCount(ShortDiamond).Cost();
    }
}
