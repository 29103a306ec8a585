/*
 * Fills the pack dialog from the pack the controller has selected each time it is shown, and
 * closes at once if there is none. The pack's cost type picks which info panels are active and
 * what the price and button labels say; content items fill the icon containers in order. The buy
 * button hands the pack back to DynamicSpreeController.
 */
using UnityEngine;

namespace UI
{
	public class DynamicSpreeDialog : MonoBehaviour {
		public UILabel labSpreeName;
		public UILabel labCostSuff;
		public UILabel labCost;
		public UILabel labOriginCost;
		public UILabel labMotorName;
		public UILabel labInSpreeName;
		public UILabel labSeasonTip;
		public UILabel labButtonText;
		public UISprite sprMotorGradeIcon;
		public GameObject goMotorInfo;
		public GameObject goNoMotorInfo;
		public GameObject goSeasionInfo;
		public GameObject goNormalInfo;
		public GameObject goFirstInfo;
		public GameObject goConvertTip;
		public GameObject goFreeInfo;
		public GameObject monthlyInfo;/* 月卡专用 */
		//展示容器数组
		public DynamicSpreeContainer[] containers;
		//数据
		private DynamicSpreeData _data;
		/// <summary>
		/// Runs on every show, so the dialog always reflects the current selection.
		/// </summary>
		void OnEnable(){
			_data = DynamicSpreeController.instance.GetSeletedData();
			if(_data==null){
				DialogRootController.instance.CloseDialog();
				return;
			}
			//判断当前套餐类型
			if (_data.costType == SpreeCostType.FirstSpree) {
				goFirstInfo.SetActive (true);
				goNormalInfo.SetActive (false);
				goMotorInfo.SetActive (false);
				goNoMotorInfo.SetActive (false);
				goConvertTip.SetActive(_data.hasMotor());
				goFreeInfo.SetActive(false);
				monthlyInfo.SetActive(false);
			} else if (_data.costType == SpreeCostType.FreeSpree) {
				goFirstInfo.SetActive(false);
				goNormalInfo.SetActive(false);
				goMotorInfo.SetActive(false);
				goNoMotorInfo.SetActive(false);
				goConvertTip.SetActive(_data.hasMotor());
				goFreeInfo.SetActive(true);
				monthlyInfo.SetActive(false);
			} else if(_data.costType == SpreeCostType.MonthSpree) {
				goFirstInfo.SetActive(false);
				goNormalInfo.SetActive(true);
				goMotorInfo.SetActive(false);
				goNoMotorInfo.SetActive(false);
				goFreeInfo.SetActive(false);
				monthlyInfo.SetActive(true);
			}else { //其他
				goFirstInfo.SetActive(false);
				goNormalInfo.SetActive(true);
				goMotorInfo.SetActive (_data.hasMotor());
				goNoMotorInfo.SetActive(!_data.hasMotor());
				goFreeInfo.SetActive(false);
				monthlyInfo.SetActive(false);
			}
			goSeasionInfo.SetActive(_data.hasSeason());
			//更新内容信息
			for (int i = 0; i < _data.contents.Count; i++) {
				// Items beyond the number of containers are not displayed, but the season tip
				// below is still checked for them.
				if (i < containers.Length) {
					containers [i].sprIcon.spriteName = CommonUtil.getRewardSpriteName (_data.contents[i].itemId, _data.contents[i].count);
					// A motor item's count is its index, so the name and grade are looked up and
					// shown in a smaller font in place of "x" plus the count.
					if (_data.contents[i].isMotor()) {
						containers [i].labCount.fontSize=30;
						containers [i].labCount.text = labMotorName.text = MotorShowController.instance.GetMotorDataFromBack(_data.contents[i].count).motorName;
						UIInfo.SetMotorGradeIcon(sprMotorGradeIcon,MotorShowController.instance.GetMotorDataFromBack(_data.contents[i].count).motorGrade);
					} else {
						containers [i].labCount.fontSize=35;
						containers [i].labCount.text = "x" + _data.contents[i].count;
					}
				}
				//赛季
				if(_data.contents[i].isSeason()){
					labSeasonTip.text="购买成功，即可免费解锁前"+_data.contents[i].count+"个赛季！";
				}
			}
			labInSpreeName.text= labSpreeName.text = _data.spreeName;
			switch (_data.costType) {
			case SpreeCostType.FirstSpree:	
				labCostSuff.text = "赶紧充值吧！";
				labCost.text =string.Empty;
				// For first-purchase packs the button text depends on whether the player has ever
				// recharged diamonds.
				labButtonText.text=GameData.hasRechargeDiamond?"领取":"确定";
				break;
			case SpreeCostType.DiamondBuy:
				labCostSuff.text = "仅需"+_data.costInfo.value+"钻石！";
				labCost.text =string.Empty;
				labButtonText.text=_data.isReceive?"领取":"确定";
				break;
			case SpreeCostType.RMBBuy:
			case SpreeCostType.MonthSpree:	
				if(labCost!=null){
					// A price of 0 is shown as ￥0.1.
					if(_data.costInfo.value==0){
						labCostSuff.text = "仅需";
						labCost.text ="￥0.1！";
					}else{
						labCostSuff.text = "仅需";
						labCost.text ="￥"+_data.costInfo.value+"！";
					}
				}
				// Free packs change only the button text and leave the price labels as they were.
				labButtonText.text=_data.isReceive?"确定":"购买";
				break;
			case SpreeCostType.FreeSpree:
				labButtonText.text="领取";
				break;
			}

		}
		/// <summary>
		/// Does nothing until a pack has been loaded in OnEnable.
		/// </summary>
		public void TryToBuySpree(){
			if(_data==null){
				return;
			}
			DynamicSpreeController.instance.TryBuySpree(_data);
		}
		public void CloseSelf(){
			DialogRootController.instance.CloseDialog();
			// After a free pack's dialog closes, the controller is asked for the pack at the
			// current point index with the argument 1, as in CostFreeSuccess.
			if(_data.costType==SpreeCostType.FreeSpree){
				DynamicSpreeController.instance.ShowSpreeByPointIndex(DynamicSpreeController.instance.GetCurrentShowPointIndex(),1);
			}
		}
	}
}
