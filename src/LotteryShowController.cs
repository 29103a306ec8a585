/*
 * Fills one award entry's name and count labels from its LotteryData, once, in Start.
 */
using UnityEngine;
using UI;

public class LotteryShowController : MonoBehaviour
{
    public LotteryData lotteryData;

    public UILabel nameLabel;

    public UILabel countLabel;

    private void Start()
    {
        nameLabel.text = lotteryData.lotteryName;
        // An entry with no level rows shows a fixed text; the three weapon types show the count
        // followed by a suffix, and all other types show the count after an x, e.g. x5.
        if (lotteryData.lotteryLevelData.Length <= 0)
        {
            countLabel.text = "永久";
        }
        else if (lotteryData.type == LotteryAwardType.Weapon_Cactus || lotteryData.type == LotteryAwardType.Weapon_Chain || lotteryData.type == LotteryAwardType.Weapon_Bat)
        {
            countLabel.text = lotteryData.lotteryCount + "次";
        }
        else
        {
            countLabel.text = "x" + lotteryData.lotteryCount;
        }
    }
}
