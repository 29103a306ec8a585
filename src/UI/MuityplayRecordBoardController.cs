/*
 * Shows the result of a multiplayer race and grants what it earned. OnEnable runs the steps in
 * order. CalculateResult totals the race coins, feeds the mission counters and refreshes missions.
 * InitAnimation stops old tweens, and InitShowInfo fills the labels, adds rank experience and sets
 * the bar's start and end. Then, only when online, ShowCountLabel tweens the figures,
 * ShowRewardInfo builds the reward grid and GetReward grants everything and reports the new totals
 * through Interface.MultiRaceEnd. GetCoinCount, tempLevel, tempExp, sliderEndValue and rewardList
 * carry state between these steps and the tween callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI
{
    public class MuityplayRecordBoardController : MonoBehaviour
    {
        public UISprite PlayerRank;                 //玩家的排名
        public UISprite Picture;                    //玩家的头像
        public UILabel labFinishTime;               //完成时间
        public UILabel labCoinCount;                //获得金币数量
        public UILabel LeftLevel;                   //左侧等级
        public UILabel RightLevel;                  //右侧等级
        public UILabel labExp;                      //进度条下方说明
        public GameObject LevelUp;                  //升级动画
        public UISlider LevelSlider;                //等级进度条
        public GameObject Grid;                     //奖励grid
        public UIScrollBar barReward;
        public GameObject NoReward;
        public GameObject goReceiveDouble;

        /// <summary>
        /// Target fraction of the current level's gap for the bar tween. It is above 1 when the
        /// gain crosses a level, which UpdateExp turns into ShowLevelUp.
        /// </summary>
        private float sliderEndValue;
        private GameObject gridItem;
        /// <summary>
        /// Race coins from CalculateResult; they are later shown, granted by GetReward and added
        /// once more by ReceiveDoubleGold.
        /// </summary>
        private int GetCoinCount;
        /// <summary>
        /// Level the bar currently shows; ShowLevelUp raises it one step at a time.
        /// </summary>
        private int tempLevel;
        /// <summary>
        /// Experience before this race's gain, which is the bar's starting point.
        /// </summary>
        private float tempExp;
        
        /// <summary>
        /// Filled by ShowRewardInfo and read by GetReward, so that order in OnEnable matters.
        /// </summary>
        private List<MultiRewardData> rewardList;

        /// <summary>
        /// Maps a key to the new total after granting: item.sign for each reward item, plus "g"
        /// holding the gold total and "e" the experience.
        /// </summary>
        private Dictionary<string, int> RewardDataForServer = new Dictionary<string, int>();

        private static Action<bool> mv;

        /// <summary>
        /// Runs each time the board is shown. CalculateResult must come before ShowCountLabel and
        /// GetReward, which use GetCoinCount. InitShowInfo must come before ShowCountLabel, which
        /// tweens toward sliderEndValue.
        /// </summary>
        private void OnEnable()
        {
            SoundManager.instance.StopGameBackGroundMusic();
            CalculateResult();
            InitAnimation();
            InitShowInfo();   
            // Offline, only the dialog shows, and the rewards, the coin animation and the server
            // report are skipped. The mission counters have already been updated by then, and the
            // experience gain has already been written under Player_Level.
            if (!Interface.isNetworkConnected())
            {
                DialogRootController.instance.ShowDialog(DialogType.NoConnection);
            }
            else
            {
                ShowCountLabel();
                ShowRewardInfo();
                GetReward();
            }
        }

        void OnDisable()
        {
            // Removes this showing's reward items so the next ShowRewardInfo starts from an empty
            // grid; Destroy takes effect at the end of the frame.
            foreach (Transform tran in Grid.transform)
            {
                Destroy(tran.gameObject);
            }
        }

        void InitShowInfo()
        {
            // Both labels start at zero; ShowCountLabel tweens them up when online.
            labFinishTime.text = CommonUtil.GetFormatTime(0f);
            labCoinCount.text = "0";

            Picture.spriteName = UIInfo.GetHeadIconName(UserAllInfo.allInfo.iconID);
            // Entry 0 of GameData.MuityplayerInfos supplies the rank and time used throughout this
            // class.
            PlayerRank.spriteName = UIInfo.GetRankSpriteName(GameData.MuityplayerInfos[0].Rank);

            tempExp = UserAllInfo.allInfo.exe;
            tempLevel = UIInfo.GetUserLevelByExe(tempExp);

            // The gain depends only on rank, and the new total is written under Player_Level
            // below, before any network check.
            UserAllInfo.allInfo.exe = tempExp + UIInfo.GetExpByRank(GameData.MuityplayerInfos[0].Rank);

            labExp.text = "EXP + " + (UserAllInfo.allInfo.exe - tempExp);
            LevelUp.SetActive(false);
            CommonUtil.SetDataFloat("Player_Level", UserAllInfo.allInfo.exe);

            // Fraction of the way from the level's minimum to the next level. Example: a minimum
            // of 100, a gap of 200 and a tempExp of 150 give 0.25. A 300 gain makes exe 450 and
            // sliderEndValue (450 − 100) / 200 = 1.75, so the tween passes 1 and a level-up
            // follows.
            LevelSlider.value = (tempExp - UIInfo.GetMinExpByLevel(tempLevel)) / UIInfo.GetGapExpByLevel(tempLevel, tempLevel + 1);
            LeftLevel.text = "Lv." + tempLevel;
            RightLevel.text = "Lv." + (tempLevel + 1);
            sliderEndValue = (UserAllInfo.allInfo.exe - UIInfo.GetMinExpByLevel(tempLevel)) / UIInfo.GetGapExpByLevel(tempLevel, tempLevel + 1);

        }

        /// <summary>
        /// 手动初始化动画
        /// </summary>
        void InitAnimation()
        {
            // With no arguments, iTween.Stop halts every tween in the scene, so tweens from an
            // earlier showing stop driving this board's callbacks.
            iTween.Stop();
            // Stays hidden until ShowCountLabel shows it.
            goReceiveDouble.SetActive(false);
        }

        /// <summary>
        /// 显示等级进度条的升级动画
        /// </summary>
        void ShowLevelUp()
        {
            SoundManager.instance.PlayExpUp();
            // Moves the bar one level on and measures the rest of the gain against that level.
            // Continuing the example, a new minimum of 300 and a gap of 300 give (450 − 300) / 300
            // = 0.5.
            tempLevel += 1;
            LeftLevel.text = "Lv." + tempLevel;
            RightLevel.text = "Lv." + (tempLevel + 1);
            LevelSlider.value = 0;
            sliderEndValue = (UserAllInfo.allInfo.exe - UIInfo.GetMinExpByLevel(tempLevel)) / UIInfo.GetGapExpByLevel(tempLevel, tempLevel + 1);
            LevelUp.SetActive(true);

            // Stops the running tween that reached 1, so it sends no further values, then starts a
            // fresh one under the same name from 0. If the new end is still 1 or more, UpdateExp
            // calls this again, which chains one level-up for each level crossed.
            iTween.StopByName("ExpValueTo");
            iTween.ValueTo(gameObject, iTween.Hash("name", "ExpValueTo","from", 0.0f, "to", sliderEndValue, "onupdate", "UpdateExp", "ignoretimescale", true));
            TalkingDataAnalytics.SetAccount();
        }

        /// <summary>
        /// 计算收集道具金币
        /// </summary>
        void CalculateResult()
        {
            // Reset first because RecordRank adds the rank bonus to it.
            GetCoinCount = 0;        
            RecordRank();
            GetCoinCount += GameData.selectedLevel.GetCoinCount;
            // Each collector call is paired with its coin term, so the mission counters include
            // this race before UpdateAllMissions runs.
            MissionDataCollector.CollectCoinGet(GameData.selectedLevel.GetCoinCount);

            GetCoinCount += GameData.selectedLevel.RollerCount * 7;
            MissionDataCollector.CollectRoller(GameData.selectedLevel.RollerCount);

            GetCoinCount += GameData.selectedLevel.SpiralCount * 8;
            MissionDataCollector.CollectSpiral(GameData.selectedLevel.SpiralCount);

            GetCoinCount += GameData.selectedLevel.KnockedCount * 5;
            MissionDataCollector.CollectKnocked(GameData.selectedLevel.KnockedCount);

            // Example: rank 2 (80) + 30 coins picked up + 2 rollers (14) + 1 spiral (8) + 3
            // knocked (15) + no damage (25) = 172.
            GetCoinCount += GameData.selectedLevel.DamageCount <= 0 ? 25 : 0;

            if (GameData.selectedProp.isCoin)
            {
                // The cast truncates. With a coinValue of 50, 172 × 1.5 = 258, while 171 would
                // give 256.5, stored as 256.
                GetCoinCount = (int)(GetCoinCount * (1 + GameData.selectedProp.coinValue / 100.0f));
            }
            // Must come after every collector call, and needs AllMissionsController.Init to have
            // set instance.
            AllMissionsController.instance.UpdateAllMissions();
        }

        /// <summary>
        /// 记录排名以及获得的金币
        /// </summary>
        void RecordRank()
        {
            // Ranks outside 1 to 3 add no bonus.
            switch (GameData.selectedLevel.OverRank)
            {
                case 1: GetCoinCount += 100;
                    break;
                case 2: GetCoinCount += 80;
                    break;
                case 3: GetCoinCount += 60;
                    break;                    
                default:
                    break;
            }
            GameData.selectedLevel.playerRank = GameData.selectedLevel.OverRank;
            // Only first place counts toward the daily pass-level counter.
            if (GameData.selectedLevel.playerRank == 1)
                MissionDataCollector.CollectDailyPassLevel(1);

        }

        public void ShowCountLabel()
        {
            // The time tween starts at once, and the coin and experience tweens follow after 0.3
            // s. All three ignore the time scale, so they run even when it is 0. The experience
            // tween carries the name ExpValueTo so ShowLevelUp can stop it.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", GameData.MuityplayerInfos[0].Time, "onupdate", "UpdateTime", "ignoretimescale", true));
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", GetCoinCount, "onupdate", "UpdateCoinCount", "delay", 0.3f, "ignoretimescale", true));
            // Starts from the bar value set in InitShowInfo.
            iTween.ValueTo(gameObject, iTween.Hash("name", "ExpValueTo","from", LevelSlider.value, "to", sliderEndValue, "onupdate", "UpdateExp", "delay", 0.3f, "ignoretimescale", true));
            goReceiveDouble.SetActive(true);
        }

        /// <summary>
        /// Called by the time tween with the current value, which CommonUtil formats for the label.
        /// </summary>
        public void UpdateTime(float time)
        {
            labFinishTime.text = CommonUtil.GetFormatTime(time);
        }

        public void UpdateCoinCount(int count)
        {
            // Concatenating string.Empty turns the tweened number into label text.
            labCoinCount.text = count + string.Empty;
        }

        public void UpdateExp(float value)
        {
            LevelSlider.value = value;
            // Reaching a full bar hands over to ShowLevelUp.
            if (LevelSlider.value >= 1.0f) ShowLevelUp();
        }

        private void ShowRewardInfo()
        {
            // Rewards are chosen by level type and rank. A null or empty list shows NoReward, and
            // GetReward then grants race coins only.
            rewardList = MuiltyplayerController.instance.GetRewardList(GameData.selectedLevel.levelType, GameData.MuityplayerInfos[0].Rank);
            if (rewardList != null && rewardList.Count > 0)
            {
                foreach (var item in rewardList)
                {
                    // Instantiates the MultiplayRewardItem prefab from Resources as a child of
                    // Grid, one for each reward.
                    gridItem = NGUITools.AddChild(Grid, Resources.Load<GameObject>("MultiplayRewardItem"));
                    gridItem.GetComponent<MultiplayRewardItem>().Name.text = item.name;
                    gridItem.GetComponent<MultiplayRewardItem>().Icon.spriteName = item.icon;
                    gridItem.GetComponent<MultiplayRewardItem>().Count.text = "x" + item.count;
                }
                NoReward.SetActive(false);
                // Lays out the new items and scrolls the list back to its start.
                Grid.GetComponent<UIBetterGrid>().SortBasedOnScrollMovement();
                barReward.value = 0;
            }
            else
            {
                NoReward.SetActive(true);
            }
        }

        /// <summary>
        /// 获得服务器发来的奖
        /// </summary>
        private void GetReward()
        {
            // Cleared so keys from an earlier showing are not sent again.
            RewardDataForServer.Clear();
            if (rewardList != null && rewardList.Count > 0)
            {
                foreach (var item in rewardList)
                {
                    switch (item.type)
                    {
                        case MultiRewardType.Gold:
                            // Each currency reads its stored total first (with 500 gold or 20
                            // diamonds as the default argument), adds the reward and writes the
                            // sum to GameData, UserAllInfo and CommonUtil. Example: 1000 stored
                            // gold plus a 200 reward writes and reports 1200, the total rather
                            // than the increment.
                            GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                            UserAllInfo.allInfo.gold = GameData.goldCount = GameData.goldCount + item.count;
                            // The analytics label joins the season, level index, level type and
                            // level name.
                            TalkingDataAnalytics.CurrencyReward(item.count, true, "S:" + GameData.selectedLevel.seasonIndex + ",L:" + GameData.selectedLevel.levelIndex + ",T:" + GameData.selectedLevel.levelType.ToString() + ",N:" + GameData.selectedLevel.levelName);
                            CommonUtil.SetDataInt("GoldCount", UserAllInfo.allInfo.gold, true);
                            // Adds or overwrites, so a sign seen twice keeps the later total.
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.goldCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.goldCount;
                            }
                             break;
                        case MultiRewardType.Diamond:
                            GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                            UserAllInfo.allInfo.diamond = GameData.diamondCount = GameData.diamondCount + item.count;
                            TalkingDataAnalytics.CurrencyReward(item.count, false, "S:" + GameData.selectedLevel.seasonIndex + ",L:" + GameData.selectedLevel.levelIndex + ",T:" + GameData.selectedLevel.levelType.ToString() + ",N:" + GameData.selectedLevel.levelName);
                            CommonUtil.SetDataInt("DiamondCount", UserAllInfo.allInfo.diamond, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.diamondCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.diamondCount;
                            }
                            break;
                        case MultiRewardType.Weapon_Cactus:
                            // Weapons use fixed slots in weaponDatas: Cactus 3, Chain 2, Bat 1.
                            // The slot number also forms the key, so this one writes Weapon3Count.
                            UserAllInfo.allInfo.weaponDatas[3].weaponCount = GameData.weaponDatas[3].weaponCount = GameData.weaponDatas[3].weaponCount + item.count;
                            CommonUtil.SetDataInt("Weapon" + 3 + "Count", GameData.weaponDatas[3].weaponCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.weaponDatas[3].weaponCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.weaponDatas[3].weaponCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(WeaponType.Cactus, item.count, null);

                            break;
                        case MultiRewardType.Weapon_Chain:
                            UserAllInfo.allInfo.weaponDatas[2].weaponCount = GameData.weaponDatas[2].weaponCount = GameData.weaponDatas[2].weaponCount + item.count;
                            CommonUtil.SetDataInt("Weapon" + 2 + "Count", GameData.weaponDatas[2].weaponCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.weaponDatas[2].weaponCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.weaponDatas[2].weaponCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(WeaponType.Chain, item.count, null);

                            break;
                        case MultiRewardType.Weapon_Bat:
                            UserAllInfo.allInfo.weaponDatas[1].weaponCount = GameData.weaponDatas[1].weaponCount = GameData.weaponDatas[1].weaponCount + item.count;
                            CommonUtil.SetDataInt("Weapon" + 1 + "Count", GameData.weaponDatas[1].weaponCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.weaponDatas[1].weaponCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.weaponDatas[1].weaponCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(WeaponType.Bat, item.count, null);

                            break;
                        case MultiRewardType.Prop_Missile:
                            // Props use fixed slots in propDatas: Missile 6, StartSprint 1,
                            // Reserve_Double 2, Shield 3, RevivalSprint 4, Performance 5,
                            // AddNitrogen 7. Each is written under Prop, then the slot, then
                            // Count.
                            UserAllInfo.allInfo.propDatas[6].propCount = GameData.propDatas[6].propCount = GameData.propDatas[6].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 6 + "Count", GameData.propDatas[6].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[6].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[6].propCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(PropType.Missile, item.count, null);
                            break;
                        case MultiRewardType.Prop_StartSprint:
                            UserAllInfo.allInfo.propDatas[1].propCount = GameData.propDatas[1].propCount = GameData.propDatas[1].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 1 + "Count", GameData.propDatas[1].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[1].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[1].propCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(PropType.StartSprint, item.count, null);

                            break;
                        case MultiRewardType.Prop_Reserve_Double:
                            UserAllInfo.allInfo.propDatas[2].propCount = GameData.propDatas[2].propCount = GameData.propDatas[2].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 2 + "Count", GameData.propDatas[2].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[2].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[2].propCount;
                            }
                            // This reward is reported to analytics as PropType.Reserve.
                            TalkingDataAnalytics.ItemPurchase(PropType.Reserve, item.count, null);

                            break;
                        case MultiRewardType.Prop_Shield:
                            UserAllInfo.allInfo.propDatas[3].propCount = GameData.propDatas[3].propCount = GameData.propDatas[3].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 3 + "Count", GameData.propDatas[3].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[3].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[3].propCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(PropType.Shield, item.count, null);

                            break;
                        case MultiRewardType.Prop_RevivalSprint:
                            UserAllInfo.allInfo.propDatas[4].propCount = GameData.propDatas[4].propCount = GameData.propDatas[4].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 4 + "Count", GameData.propDatas[4].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[4].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[4].propCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(PropType.RevivalSprint, item.count, null);

                            break;
                        case MultiRewardType.Prop_Performance:
                            UserAllInfo.allInfo.propDatas[5].propCount = GameData.propDatas[5].propCount = GameData.propDatas[5].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 5 + "Count", GameData.propDatas[5].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[5].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[5].propCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(PropType.Performance, item.count, null);

                            break;
                        case MultiRewardType.Prop_AddNitrogen:
                            UserAllInfo.allInfo.propDatas[7].propCount = GameData.propDatas[7].propCount = GameData.propDatas[7].propCount + item.count;
                            CommonUtil.SetDataInt("Prop" + 7 + "Count", GameData.propDatas[7].propCount, true);
                            if (!RewardDataForServer.ContainsKey(item.sign))
                            {
                                RewardDataForServer.Add(item.sign, GameData.propDatas[7].propCount);
                            }
                            else
                            {
                                RewardDataForServer[item.sign] = GameData.propDatas[7].propCount;
                            }
                            TalkingDataAnalytics.ItemPurchase(PropType.AddNitrogen, item.count, null);
                            break;
                        // Other types grant nothing and add no key.
                        default:
                            break;
                    }
                }
            }
            // Rereads gold after any gold reward was written above, so the race coins stack on top
            // of it. Continuing the example, 1200 plus 258 race coins writes 1458, which is the
            // value "g" carries.
            GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
            UserAllInfo.allInfo.gold = GameData.goldCount = GameData.goldCount + GetCoinCount;
            TalkingDataAnalytics.CurrencyReward(GetCoinCount, true, "S:" + GameData.selectedLevel.seasonIndex + ",L:" + GameData.selectedLevel.levelIndex + ",T:" + GameData.selectedLevel.levelType.ToString() + ",N:" + GameData.selectedLevel.levelName);
            CommonUtil.SetDataInt("GoldCount", UserAllInfo.allInfo.gold, true);
            // A reward whose sign is "g" is overwritten by this total.
            if (!RewardDataForServer.ContainsKey("g"))
            {
                RewardDataForServer.Add("g", GameData.goldCount);
            }
            else
            {
                RewardDataForServer["g"] = GameData.goldCount;
            }
            if (!RewardDataForServer.ContainsKey("e"))
            {
                // Experience is sent truncated to an int, so 450.7 becomes 450.
                RewardDataForServer.Add("e", (int)UserAllInfo.allInfo.exe);
            }
            else
            {
                RewardDataForServer["e"] = (int)UserAllInfo.allInfo.exe;
            }
            // Gold, items and experience are already written locally before this call, whatever
            // its outcome. On success the callback records completion, plays the win sound,
            // reports a mission count change and opens a spree. On failure it shows the Timeout
            // dialog.
            Interface.MultiRaceEnd(RewardDataForServer, true, (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        TalkingDataAnalytics.CompletedLevel(GameData.selectedLevel);
                        SoundManager.instance.PlayGameWin();
                        Interface.MissionCountChange(null);
                        DynamicSpreeController.instance.ShowSpreeByPointIndex(3, 0);
                    }
                    else
                    {
                        DialogRootController.instance.ShowDialog(DialogType.Timeout);
                    }

                });
        }

        public void QuitMuityplay()
        {
            PlayExeMessage.instance.BackMain();
        }

        public void ChangeMotor()
        {
            PlayExeMessage.instance.RestartGame();
        }

        public void StartNext()
        {
            PlayExeMessage.instance.NextLevel();
        }


        public void ReceiveDoubleGold()
        {
            // Animates the coin label from the race coins to twice that, then adds the race coins
            // to the stored gold a second time. Example: 258 race coins and 1458 stored gold give
            // a label of 516 and a gold total of 1716.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", GetCoinCount, "to", GetCoinCount * 2, "onupdate", "UpdateCoinCount", "ignoretimescale", true));
            // The analytics call records only the extra amount.
            TalkingDataAnalytics.CurrencyReward(GetCoinCount, true, "广告奖励");
            GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
            GameData.goldCount += GetCoinCount;
            Interface.GoldChange(GameData.goldCount, false, null);
            // Hidden after use; only ShowCountLabel shows it again.
            goReceiveDouble.SetActive(false);
        }

    }
}
