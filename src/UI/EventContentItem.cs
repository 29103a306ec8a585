/*
 * Holds one goal of an event together with the rewards for reaching it. UpdateData fills the goal
 * type, target and rewards from JSON. The progress properties read live game state for the star
 * and motor goals. RewardInfo builds the resulting totals that are sent to the server, and
 * GetReward then applies the same rewards locally. Both switch on the same reward ids, so the two
 * mappings must change together.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UI
{
	public class EventContentItem
	{
		public int eventId;
		public int contentId;
		public bool isReceived;
		public EventContentType itemType ;
		/// <summary>
		/// Keyed by position 0 to n-1 in the order the award entries appear.
		/// </summary>
		public Dictionary<int, EventRewardItem> items ;
		EventRewardItem tempRewardItem ;
		JObject tempAward;
		int tempIndex ;

		/// <summary>
		/// Target count for the goal. For the two motor goal types it holds a motor id instead. It
		/// is -1 after UpdateData receives null.
		/// </summary>
		public int needCount = -1 ;
		int finishCount ;

		Dictionary<string, int> rewardInfo;

		/// <summary>
		/// Star and motor goals compute the value from game state on each read. Every other type
		/// returns the last value passed to the setter.
		/// </summary>
		public int FinishCount {
			get {
				switch(itemType){
				case EventContentType.AddUpStar:
					finishCount = GameData.allStarCount;
					break;
				case EventContentType.UnLockMotor:
					finishCount = MotorShowController.instance.GetMotorDataFromBack (needCount).isLock ? 0 : 1;
					break;
				case EventContentType.UpdateMaxMotor:
					// Example: a motor with 5 upgrades left gives 20 - 5 = 15.
					finishCount = 20 - MotorShowController.instance.GetMotorDataFromBack (needCount).remainUpdateCount ();
					break;
				}
				return finishCount;
			}
			set {
				finishCount = value;
			}
		}

		bool isFinished;
		/// <summary>
		/// Motor goals check the motor directly. All other types are finished once FinishCount
		/// reaches needCount.
		/// </summary>
		public bool IsFinished {
			get {
				switch(itemType){
				case EventContentType.UnLockMotor:
					isFinished = !MotorShowController.instance.GetMotorDataFromBack (needCount).isLock;
					break;
				case EventContentType.UpdateMaxMotor:
					isFinished = MotorShowController.instance.GetMotorDataFromBack (needCount).remainUpdateCount () == 0;
					break;
				default:
					isFinished = FinishCount >= needCount;
					break;
				}
				return isFinished;
			}
		}

		public bool IsStarted {
			get {
				// eventId must be a key in the controller's eventDatas, or the dictionary lookup
				// throws.
				return EventController.instance.eventDatas [eventId].IsStarted;
			}
		}

        public bool HasNeedReceived {
            get {
                return IsStarted && IsFinished && !isReceived;
            }
        }

		/// <summary>
		/// Builds a new dictionary on each read. Each value is the amount owned after the reward,
		/// not the amount added. Example: stored gold 500 with gold rewards of 100 and 50 gives "g"
		/// = 600, then 650. Reward ids map to props and weapons with different indices (id 3 is
		/// prop 1, id 8 is weapon 3), and unlisted ids are skipped.
		/// </summary>
		public Dictionary<string, int> RewardInfo{
			get {
                rewardInfo = new Dictionary<string, int>();
                foreach (var item in items.Values) {
                    switch(item.itemId){
                    case 0:
                        if (rewardInfo.ContainsKey("g")) {
                            rewardInfo["g"] = rewardInfo["g"] + item.count;
                        }
                        else {
                            GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                            rewardInfo.Add("g", GameData.goldCount + item.count);
                        }
                        break;
                    case 1:
                        if (rewardInfo.ContainsKey("d")) {
                            rewardInfo["d"] = rewardInfo["d"] + item.count;
                        }
                        else {
                            GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                            rewardInfo.Add("d", GameData.diamondCount + item.count);
                        }
                        break;
                    case 2:
                        if (rewardInfo.ContainsKey("p6")) {
                            rewardInfo["p6"] = rewardInfo["p6"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p6", GameData.propDatas[6].propCount + item.count);
                        }
                        break;
                    case 3:
                        if (rewardInfo.ContainsKey("p1")) {
                            rewardInfo["p1"] = rewardInfo["p1"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p1", GameData.propDatas[1].propCount + item.count);
                        }
                        break;
                    case 4:
                        if (rewardInfo.ContainsKey("p2")) {
                            rewardInfo["p2"] = rewardInfo["p2"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p2", GameData.propDatas[2].propCount + item.count);
                        }
                        break;
                    case 5:
                        if (rewardInfo.ContainsKey("p3")) {
                            rewardInfo["p3"] = rewardInfo["p3"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p3", GameData.propDatas[3].propCount + item.count);
                        }
                        break;
                    case 6:
                        if (rewardInfo.ContainsKey("p4")) {
                            rewardInfo["p4"] = rewardInfo["p4"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p4", GameData.propDatas[4].propCount + item.count);
                        }
                        break;
                    case 7:
                        if (rewardInfo.ContainsKey("p5")) {
                            rewardInfo["p5"] = rewardInfo["p5"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p5", GameData.propDatas[5].propCount + item.count);
                        }
                        break;
                    case 8:
                        if (rewardInfo.ContainsKey("w3")) {
                            rewardInfo["w3"] = rewardInfo["w3"] + item.count;
                        }
                        else {
                            rewardInfo.Add("w3", GameData.weaponDatas[3].weaponCount + item.count);
                        }
                        break;
                    case 9:
                        if (rewardInfo.ContainsKey("w2")) {
                            rewardInfo["w2"] = rewardInfo["w2"] + item.count;
                        }
                        else {
                            rewardInfo.Add("w2", GameData.weaponDatas[2].weaponCount + item.count);
                        }
                        break;
                    case 10:
                        if (rewardInfo.ContainsKey("w1")) {
                            rewardInfo["w1"] = rewardInfo["w1"] + item.count;
                        }
                        else {
                            rewardInfo.Add("w1", GameData.weaponDatas[1].weaponCount + item.count);
                        }
                        break;
                    case 11:
                        // For a motor reward, count holds the motor id, so the value is that id.
                        rewardInfo.Add("m", item.count);
                        break;
                    case 13:
                        if (rewardInfo.ContainsKey("p7")) {
                            rewardInfo["p7"] = rewardInfo["p7"] + item.count;
                        }
                        else {
                            rewardInfo.Add("p7", GameData.propDatas[7].propCount + item.count);
                        }
                        break;
                    default:
                        break;
                    }
                }
                // The event and content ids are added last, so the server can tell which goal is
                // being claimed.
                rewardInfo.Add ("eID", eventId);
                rewardInfo.Add ("cID", contentId);
				return rewardInfo;
			}
		}


		public void UpdateData(JToken data){
			if (data == null) {
				needCount = -1;
				return;
			}
			// The type must be numeric, or int.Parse throws. For the count, a TryParse failure
			// leaves needCount at 0.
			itemType = (EventContentType)(int.Parse (data ["type"].ToString ()));
			int.TryParse(data["count"].ToString(), out needCount);

			items = new Dictionary<int, EventRewardItem> ();
			// award is a JSON object whose property names are reward ids and whose values are
			// counts. Example: {"0":100,"2":1} gives items[0] = gold 100 and items[1] = id 2 with
			// count 1.
			tempAward = JObject.Parse (data["award"].ToString());
			tempIndex = 0 ;
			foreach (var word in tempAward.Properties()) {
				tempRewardItem = new EventRewardItem ();
				int.TryParse (word.Name, out tempRewardItem.itemId);
				int.TryParse (word.Value.ToString(), out tempRewardItem.count);
				items.Add (tempIndex, tempRewardItem);
				tempIndex++;
			}
		}


		/// <summary>
		/// Marks the goal received and adds each reward to both GameData and UserAllInfo, saving
		/// each one locally. The server call happens in the caller before this runs. The ids map
		/// exactly as in RewardInfo.
		/// </summary>
		public void GetReward(){
			isReceived = true;

			foreach (EventRewardItem item in items.Values) {
				switch (item.itemId){
				case 0:
					GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
					// The chained assignment gives both copies the same new total before it is
					// saved.
					UserAllInfo.allInfo.gold = GameData.goldCount = GameData.goldCount + item.count;
					CommonUtil.SetDataInt("GoldCount", UserAllInfo.allInfo.gold, true);
					TalkingDataAnalytics.CurrencyReward(item.count, true, "活动");
					break;
				case 1:
					GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
					UserAllInfo.allInfo.diamond = GameData.diamondCount = GameData.diamondCount + item.count;
					CommonUtil.SetDataInt("DiamondCount", UserAllInfo.allInfo.diamond, true);
					TalkingDataAnalytics.CurrencyReward(item.count, false, "活动");
					break;
				case 2:
					UserAllInfo.allInfo.propDatas[6].propCount = GameData.propDatas[6].propCount = GameData.propDatas[6].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 6 + "Count", GameData.propDatas[6].propCount, true);
					TalkingDataAnalytics.ItemPurchase("导弹", item.count, null);
					break;
				case 3:
					UserAllInfo.allInfo.propDatas[1].propCount = GameData.propDatas[1].propCount = GameData.propDatas[1].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 1 + "Count", GameData.propDatas[1].propCount, true);
					TalkingDataAnalytics.ItemPurchase("开局冲刺", item.count, null);
					break;
				case 4:
					UserAllInfo.allInfo.propDatas[2].propCount = GameData.propDatas[2].propCount = GameData.propDatas[2].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 2 + "Count", GameData.propDatas[2].propCount, true);
					TalkingDataAnalytics.ItemPurchase("氮气翻倍", item.count, null);
					break;
				case 5:
					UserAllInfo.allInfo.propDatas[3].propCount = GameData.propDatas[3].propCount = GameData.propDatas[3].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 3 + "Count", GameData.propDatas[3].propCount, true);
					TalkingDataAnalytics.ItemPurchase("抵御伤害", item.count, null);
					break;
				case 6:
					UserAllInfo.allInfo.propDatas[4].propCount = GameData.propDatas[4].propCount = GameData.propDatas[4].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 4 + "Count", GameData.propDatas[4].propCount, true);
					TalkingDataAnalytics.ItemPurchase("重置加速", item.count, null);
					break;
				case 7:
					UserAllInfo.allInfo.propDatas[5].propCount = GameData.propDatas[5].propCount = GameData.propDatas[5].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 5 + "Count", GameData.propDatas[5].propCount, true);
					TalkingDataAnalytics.ItemPurchase("提升属性", item.count, null);
					break;
				case 8:
					UserAllInfo.allInfo.weaponDatas[3].weaponCount = GameData.weaponDatas[3].weaponCount = GameData.weaponDatas[3].weaponCount + item.count;
					CommonUtil.SetDataInt("Weapon" + 3 + "Count", GameData.weaponDatas[3].weaponCount, true);
					TalkingDataAnalytics.ItemPurchase("仙人掌", item.count, null);
					break;
				case 9:
					UserAllInfo.allInfo.weaponDatas[2].weaponCount = GameData.weaponDatas[2].weaponCount = GameData.weaponDatas[2].weaponCount + item.count;
					CommonUtil.SetDataInt("Weapon" + 2 + "Count", GameData.weaponDatas[2].weaponCount, true);
					TalkingDataAnalytics.ItemPurchase("链条", item.count, null);
					break;
				case 10:
					UserAllInfo.allInfo.weaponDatas[1].weaponCount = GameData.weaponDatas[1].weaponCount = GameData.weaponDatas[1].weaponCount + item.count;
					CommonUtil.SetDataInt("Weapon" + 1 + "Count", GameData.weaponDatas[1].weaponCount, true);
					TalkingDataAnalytics.ItemPurchase("棒球棍", item.count, null);
					break;
				case 11:
					// count is the motor index. The motor is unlocked and marked not hired in both
					// copies and in local storage, and its data is then refreshed.
					MotorData motorData = MotorShowController.instance.GetMotorDataFromBack (item.count);
					GameData.motorDatas [item.count].isLock = UserAllInfo.allInfo.motorDatas[item.count].isLock = false;
					//存储到本地
					CommonUtil.SetDataBool ("Motor" + item.count + "Lock", false);
					
					GameData.motorDatas [item.count].isHired = UserAllInfo.allInfo.motorDatas [item.count].isHired = false;
					//存储到本地
					CommonUtil.SetDataBool ("Motor" + item.count + "Hired", false);
					//更新Data
					motorData.Update ();
					TalkingDataAnalytics.ItemPurchase ("购买摩托:" + MotorShowController.instance.GetMotorDataFromBack(item.count).motorName, 1, null);
					break;
				case 13:
					UserAllInfo.allInfo.propDatas[7].propCount = GameData.propDatas[7].propCount = GameData.propDatas[7].propCount + item.count;
					CommonUtil.SetDataInt("Prop" + 7 + "Count", GameData.propDatas[7].propCount, true);
					TalkingDataAnalytics.ItemPurchase("氮气瓶", item.count, null);
					break;
				}

			}
		}
	}
}
