/*
 * Displays one event goal as a list row with its target text, progress, reward icons and claim
 * button. UpdateInfo stores the goal and redraws the row, and OnEnable repeats the redraw when the
 * row shows again. A claim checks the network, asks the server with the goal's RewardInfo, and
 * applies the reward locally only after the server succeeds.
 */
using UnityEngine;

namespace UI{
	public class EventContentItemShow : MonoBehaviour {
		public UILabel labRequirement;
		public UILabel labFinishProgress ;
		public UILabel labBtnText ;
		public UIButton btnReceive ;

		public EventRewardItemShow[] rewards;

		EventContentItem _data ;

		int tempIndex ;
		void OnEnable(){
            // Redraws with the last goal when the row reappears; a null goal is allowed before any
            // data arrives.
            UpdateInfo (_data);
		}

		public void UpdateInfo(EventContentItem data){
			_data = data;
            if (_data == null) {
                return;
            }
			SetRequirement ();
			SetFinishProgress ();
			// The text shows not started, received, claimable or unfinished, checked in that
			// order.
			labBtnText.text = _data.IsStarted ? (_data.isReceived ? "已领取" : (_data.IsFinished ? "领取" :"未完成")) : "未开始";
			// Enabled under the same condition as HasNeedReceived.
			btnReceive.isEnabled = _data.IsStarted && !_data.isReceived && _data.IsFinished;
			tempIndex = 0;
			foreach(EventRewardItem rewardItem in _data.items.Values){
				rewards[tempIndex].gameObject.SetActive(true);
				rewards[tempIndex].sprIcon.spriteName = CommonUtil.getRewardSpriteName(rewardItem.itemId, rewardItem.count);
				// Motor rewards show x1 because their count holds the motor id.
				rewards[tempIndex].labCount.text = "x" + (rewardItem.isMotor() ? "1" : rewardItem.count.ToString());
				tempIndex ++;
				// Rewards beyond the number of slots are not shown.
				if(tempIndex >= rewards.Length)
					break;
			}
			// Unused slots are hidden because rows are reused for goals with different reward
			// counts.
			for(int i = tempIndex; i < rewards.Length; i++){
				rewards[i].gameObject.SetActive(false);
			}
		}

		// 领取奖励
		public void GetReward(){
            if (_data == null) {
                return;
            }
			SoundManager.instance.PlayButtonClickEffect();
			if (!Interface.isNetworkConnected()) {
				DialogRootController.instance.ShowDialog (DialogType.NoConnection);
				return ;
			}
			EventRewardDialog.instance.ShowWait(true);

			// On success the reward is applied, shown in the reward dialog, and the row and event
			// button are refreshed.
			Interface.GetEventReward (_data.RewardInfo, isSuccess => {
				EventRewardDialog.instance.ShowWait(false);
				if(isSuccess){
					_data.GetReward();
					EventRewardDialog.instance.ShowReward(_data.items);
					UpdateInfo(_data);
					EventCenterButton.instance.UpdateEventInfo();
				}else{
					DialogRootController.instance.ShowDialog(DialogType.Timeout);
				}
			});
		}

		// 目标描述
		private void SetRequirement(){
			switch (_data.itemType) {
			case EventContentType.AddUpLogin:
				labRequirement.text = "累计登陆 " + _data.needCount + " 天";
				break;
			case EventContentType.ContinuousLogin:
				labRequirement.text = "连续登陆 " + _data.needCount + " 天";
				break;
			case EventContentType.AddUpStar:
				labRequirement.text = "累计获得星章 " + _data.needCount + " 个";
				break;
			case EventContentType.AddUpRecharge:
				labRequirement.text = "累计充值 " + _data.needCount + " 钻石";
				break;
			case EventContentType.AddUpRechargeGold:
				labRequirement.text = "累计充值 " + _data.needCount + " 金币";
				break;
			case EventContentType.AddUpExchangeGold:
				labRequirement.text = "累计兑换 " + _data.needCount + " 金币";
				break;
			case EventContentType.AddUpCostDiamond:
				labRequirement.text = "累计花费 " + _data.needCount + " 钻石";
				break;
			case EventContentType.AddUpCostGold:
				labRequirement.text = "累计花费 " + _data.needCount + " 金币";
				break;
			case EventContentType.AddUpDailyTask:
				labRequirement.text = "累计完成每日任务 " + _data.needCount + " 次";
				break;
			case EventContentType.AddUpTask:
				labRequirement.text = "累计完成累计任务 " + _data.needCount + " 次";
				break;
			case EventContentType.UnLockMotor:
				// For motor goals needCount is a motor id, so the motor's name is shown.
				labRequirement.text = "解锁赛车：" + CommonUtil.GetMotorNameByMotorId (_data.needCount);
				break;
			case EventContentType.UpdateMaxMotor:
				labRequirement.text = "升满赛车：" + CommonUtil.GetMotorNameByMotorId (_data.needCount);
				break;
			}
		}
		
		// 完成进度
		private void SetFinishProgress(){
			if (_data.isReceived) {
				labFinishProgress.text = string.Empty;
				return;
			}
			switch(_data.itemType){
			case EventContentType.AddUpLogin:
			case EventContentType.ContinuousLogin:
			case EventContentType.AddUpRecharge:
			case EventContentType.AddUpRechargeGold:
			case EventContentType.AddUpExchangeGold:
			case EventContentType.AddUpCostDiamond:
			case EventContentType.AddUpCostGold:
			case EventContentType.AddUpDailyTask:
			case EventContentType.AddUpTask:
				labFinishProgress.text = _data.FinishCount + "/" + _data.needCount;
				break;
			case EventContentType.AddUpStar:
				labFinishProgress.text = GameData.allStarCount + "/" + _data.needCount;
				break;
			case EventContentType.UnLockMotor:
				// The motor goals use fixed totals of 1 and 20, matching how FinishCount measures
				// them.
				labFinishProgress.text = _data.FinishCount + "/1";
				break;
			case EventContentType.UpdateMaxMotor:
				labFinishProgress.text = _data.FinishCount + "/20";
				break;
			}
		}
	}
}
