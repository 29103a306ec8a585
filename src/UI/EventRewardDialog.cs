/*
 * Fills a grid with one row per reward, reusing existing FinishedRewardItem children in order,
 * creating more from the Resources prefab when needed, and destroying leftovers. ShowWait toggles
 * the wait indicator together with the background, and Close hides the dialog and background.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class EventRewardDialog : MonoBehaviour
    {
        public static EventRewardDialog instance;

        public GameObject goBackGround;
        public GameObject goWait;
        public UIBetterGrid grdItem;
        public UIScrollBar barItem;

        int tempIndex;

        public void Init()
        {
            // instance is set only here, so it stays null until Init is called.
            instance = this;
        }

        public void ShowWait(bool isShow)
        {
            goWait.SetActive(isShow);
            goBackGround.SetActive(isShow);
        }

        public void ShowReward(Dictionary<int, EventRewardItem> items)
        {
            gameObject.SetActive(true);
            goBackGround.SetActive(true);

            GameObject oi;
            FinishedRewardItem ei;
            // The rows already under the grid are collected once, and the n-th reward fills the
            // n-th row.
            FinishedRewardItem[] ei_s = grdItem.gameObject.GetComponentsInChildren<FinishedRewardItem>();
            tempIndex = 0;
            foreach (EventRewardItem item in items.Values)
            {
                if (ei_s != null && tempIndex < ei_s.Length)
                {
                    ei = ei_s[tempIndex];
                }
                else
                {
                    // Runs only when there are more rewards than existing rows.
                    oi = NGUITools.AddChild(grdItem.gameObject, (GameObject)Resources.Load("FinishedRewardItem"));
                    ei = oi.GetComponent<FinishedRewardItem>();
                }           
               
                ei.rewardIcon.spriteName = CommonUtil.getRewardSpriteName(item.itemId, item.count);
                ei.reward.text = CommonUtil.getRewardByType(item.itemId, item.count);
                tempIndex++;
            }
            // Rows beyond items.Count are destroyed; with 5 rows and 3 rewards, rows 3 and 4 go.
            if (ei_s != null && ei_s.Length > items.Count)
            {
                for (int i = items.Count; i < ei_s.Length; i++)
                {
                    Destroy(ei_s[i].gameObject);
                }
            }
            grdItem.SortAlphabetically();
            // Moves the scroll bar back to 0 so the list starts from its beginning.
            barItem.value = 0;
        }

        public void Close()
        {
            gameObject.SetActive(false);
            goBackGround.SetActive(false);
        }
    }
}
