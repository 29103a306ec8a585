/*
 * Holds one gift pack's settings and contents, and turns a completed purchase into reward totals
 * for the server and into local grants. A purchase runs BuySpree (or one of the CostSuccess
 * variants directly), then sends DataForServer through Interface.GetSpreeAward; only in that
 * call's callback does GetAward add the rewards to GameData and UserAllInfo and save them with
 * CommonUtil. Both DataForServer and GetAward read the same contents list and share one itemId
 * mapping, so a new reward kind needs a case in each. The motor lookup and the unlocked-motor
 * conversion also match between them.
 */
using System;
using System.Collections.Generic;

namespace UI
{
	[System.Serializable]
	public class DynamicSpreeData
	{
		/// <summary>
		/// Part of the saved key "Spree"+spreeId that GetAward writes to record a one-time
		/// purchase.
		/// </summary>
		public int spreeId;
		public string spreeName;
		public string iconName;
		public bool isHot;
		/// <summary>
		/// When false, GetAward marks the pack as bought and saves that, so the pack counts as
		/// one-time.
		/// </summary>
		public bool isBuyMore;
		public bool hasBuy;
		public bool isReceive;
		/// <summary>
		/// GetAward clears this and sets it again only when an already-unlocked motor in the pack
		/// was paid out as gold or diamonds.
		/// </summary>
		public bool isConvert;
		/// <summary>
		/// Each item's itemId picks the reward kind and count gives the amount; for itemId 11 count
		/// is the motor index, and for itemId 12 it is the season bound.
		/// </summary>
		public List<DynamicSpreeItem> contents=new List<DynamicSpreeItem>();
		public CostInfo costInfo=new CostInfo();
		public SpreeCostType costType;
		/// <summary>
		/// Backing field only; the getter below replaces it with a new dictionary on every read.
		/// </summary>
		private Dictionary<string,int> dataForServer;
		/// <summary>
		/// Returns the totals the player will hold after the rewards, not the deltas, keyed by
		/// short codes (g, d, p1–p7, w1–w3, m, s, f). It must be read before GetAward runs, because
		/// GetAward adds the same amounts to the counts this getter starts from.
		/// </summary>
		public Dictionary<string,int> DataForServer{
			get{
				dataForServer=new Dictionary<string, int>();
				for (int i = 0; i < contents.Count; i++) {
					// Items with a zero or negative count are left out entirely.
					if(contents[i].count>0){
						switch(contents[i].itemId){
							//赠送金币
						case 0:	
							// The first gold item starts from the saved balance (default 500) and
							// later ones add only their own amount; e.g. saved 500 with items of
							// 100 and 50 gives "g" = 650.
							if(dataForServer.ContainsKey("g")){
								dataForServer["g"]+=contents[i].count;
							}else{
								GameData.goldCount=CommonUtil.GetDataInt("GoldCount",500);
								dataForServer.Add("g",GameData.goldCount+contents[i].count);
							}
							break;
							//赠送钻石
						case 1:	
							if(dataForServer.ContainsKey("d")){
								dataForServer["d"]+=contents[i].count;
							}else{
								GameData.diamondCount=CommonUtil.GetDataInt("DiamondCount",20);
								dataForServer.Add("d",GameData.diamondCount+contents[i].count);
							}
							break;
							//赠送导弹道具
						case 2:
							// Item ids do not match prop slots: itemId 2 is prop slot 6, and ids
							// 3–7 are slots 1–5, while the key follows the slot.
							if(dataForServer.ContainsKey("p6")){
								dataForServer["p6"]+=contents[i].count;
							}else{
								dataForServer.Add("p6",GameData.propDatas[6].propCount+contents[i].count);
							}
							break;
							//赠送开局冲刺道具
						case 3:
							if(dataForServer.ContainsKey("p1")){
								dataForServer["p1"]+=contents[i].count;
							}else{
								dataForServer.Add("p1",GameData.propDatas[1].propCount+contents[i].count);
							}
							break;
							//赠送转换道具
						case 4:
							if(dataForServer.ContainsKey("p2")){
								dataForServer["p2"]+=contents[i].count;
							}else{
								dataForServer.Add("p2",GameData.propDatas[2].propCount+contents[i].count);
							}
							break;
							//赠送防护道具
						case 5:
							if(dataForServer.ContainsKey("p3")){
								dataForServer["p3"]+=contents[i].count;
							}else{
								dataForServer.Add("p3",GameData.propDatas[3].propCount+contents[i].count);
							}
							break;
							//赠送机器倍增道具
						case 6:
							if(dataForServer.ContainsKey("p4")){
								dataForServer["p4"]+=contents[i].count;
							}else{
								dataForServer.Add("p4",GameData.propDatas[4].propCount+contents[i].count);
							}
							break;
							//赠送属性提升道具
						case 7:
							if(dataForServer.ContainsKey("p5")){
								dataForServer["p5"]+=contents[i].count;
							}else{
								dataForServer.Add("p5",GameData.propDatas[5].propCount+contents[i].count);
							}
							break;
							//仙人掌
						case 8:
							if(dataForServer.ContainsKey("w3")){
								dataForServer["w3"]+=contents[i].count;
							}else{
								// Weapon ids run in reverse: itemId 8 is weapon 3, 9 is weapon 2
								// and 10 is weapon 1.
								dataForServer.Add("w3",GameData.weaponDatas[3].weaponCount+contents[i].count);
							}
							break;
							//链条
						case 9:
							if(dataForServer.ContainsKey("w2")){
								dataForServer["w2"]+=contents[i].count;
							}else{
								dataForServer.Add("w2",GameData.weaponDatas[2].weaponCount+contents[i].count);
							}
							break;
							//木棒
						case 10:
							if(dataForServer.ContainsKey("w1")){
								dataForServer["w1"]+=contents[i].count;
							}else{
								dataForServer.Add("w1",GameData.weaponDatas[1].weaponCount+contents[i].count);
							}
							break;
							//摩托车
						case 11:
							// A locked motor is sent as its index under "m"; an unlocked one is
							// sent instead as its unlock cost added to the gold or diamond total.
							MotorData motorForTmp = MotorShowController.instance.GetMotorDataFromBack(contents[i].count);
							if(motorForTmp.isLock){
								dataForServer.Add("m",contents[i].count);
							}else{
								switch(motorForTmp.unLockCost.type){
								case CostType.Gold:
									if(dataForServer.ContainsKey("g")){
										dataForServer["g"]+=motorForTmp.unLockCost.value;
									}else{
										GameData.goldCount=CommonUtil.GetDataInt("GoldCount",500);
										dataForServer.Add("g",GameData.goldCount+motorForTmp.unLockCost.value);
									}
									break;
								case CostType.Diamond:
								// A Lottery unlock cost is paid out as diamonds.
								case CostType.Lottery:
									if(dataForServer.ContainsKey("d")){
										dataForServer["d"]+=motorForTmp.unLockCost.value;
									}else{
										GameData.diamondCount=CommonUtil.GetDataInt("DiamondCount",20);
										dataForServer.Add("d",GameData.diamondCount+motorForTmp.unLockCost.value);
									}
									break;
								}
							}
							break;
							//赛季关卡解锁
						case 12:
							// The season bound goes to the server unchanged.
							dataForServer.Add("s",contents[i].count);
							break;
							//氮气瓶道具
						case 13:
							if(dataForServer.ContainsKey("p7")){
								dataForServer["p7"]+=contents[i].count;
							}else{
								dataForServer.Add("p7",GameData.propDatas[7].propCount+contents[i].count);
							}
							break;
						default:
							break;
						}

					}
				}
				// First-purchase packs also send the flag "f" = 1.
				if(costType==SpreeCostType.FirstSpree){
					dataForServer.Add("f",1);
				}
				return dataForServer;
			}
		}
		//判断是否含有摩托车
		public bool hasMotor(){
			for (int i = 0; i < contents.Count; i++) {
				if(contents[i].isMotor()){
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the motor index stored in the count of the first motor item, or -1 when the pack
		/// has none.
		/// </summary>
		public int GetMotorId(){
			for (int i = 0; i < contents.Count; i++) {
				if(contents[i].isMotor()){
					return contents[i].count;
				}
			}
			return -1;
		}
		/// <summary>
		/// True when any content item passes isMotor for the given index.
		/// </summary>
		public bool hasMotor(int index){
			for (int i = 0; i < contents.Count; i++) {
				if(contents[i].isMotor(index)){
					return true;
				}
			}
			return false;
		}
		//判断是否含有赛季
		public bool hasSeason(){
			for (int i = 0; i < contents.Count; i++) {
				if(contents[i].isSeason()){
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Charges through costInfo; the callback runs CostSuccess whatever isSuccess holds. For a
		/// diamond cost it first reports the saved diamond count minus the price to
		/// Interface.DiamondChange.
		/// </summary>
		public void BuySpree(){
			costInfo.Cost(null, isSuccess=>{
				if(costInfo.type==CostType.Diamond){
					Interface.DiamondChange(CommonUtil.GetDataInt("DiamondCount",20)-costInfo.value,false,null);
				}
				CostSuccess();
			});
		}
		/// <summary>
		/// Sends the totals, and only after the server replies grants the rewards locally, closes
		/// the pack dialog if it is on top, plays the purchase sound and opens the success dialog.
		/// </summary>
		public void CostSuccess(){
			Interface.GetSpreeAward(DataForServer, ondone=>{
				GetAward();
				if(DialogRootController.instance.CurrentType()==DialogType.DynamicSpree){
					DialogRootController.instance.CloseDialog();
				}
				SoundManager.instance.PlayBuySuccess();
				DialogRootController.instance.ShowDialog(DialogType.SpreeSuccess);
			});
		}
		/// <summary>
		/// Same grant path as CostSuccess, but it only closes the pack dialog, with no sound or
		/// success dialog.
		/// </summary>
		public void CostSuccessAuto(){
			Interface.GetSpreeAward(DataForServer, ondone=>{
				GetAward();
				if(DialogRootController.instance.CurrentType()==DialogType.DynamicSpree){
					DialogRootController.instance.CloseDialog();
				}
			});
		}
		/// <summary>
		/// Grant path for free packs: it closes the free-pack dialog, then asks the controller to
		/// show the pack at the current point index with the argument 1.
		/// </summary>
		public void CostFreeSuccess(){
			Interface.GetSpreeAward(DataForServer, ondone=>{
				GetAward();
				if(DialogRootController.instance.CurrentType()==DialogType.DynamicFreeSpree){
					DialogRootController.instance.CloseDialog();
				}
				SoundManager.instance.PlayBuySuccess();
				DynamicSpreeController.instance.ShowSpreeByPointIndex(DynamicSpreeController.instance.GetCurrentShowPointIndex(),1);
			});
		}
		/// <summary>
		/// Adds every reward to GameData and UserAllInfo, saves it and logs it to analytics, using
		/// the same itemId mapping as DataForServer.
		/// </summary>
		public void GetAward(){
			isConvert=false;
			for (int i = 0; i < contents.Count; i++) {
				if(contents[i].count>0){
					switch(contents[i].itemId){
					//赠送金币
					case 0:	
						// The saved balance is read again before adding, so the in-memory count
						// cannot drift from storage.
						GameData.goldCount=CommonUtil.GetDataInt("GoldCount",500);
						UserAllInfo.allInfo.gold = GameData.goldCount += contents[i].count;
						CommonUtil.SetDataInt("GoldCount",UserAllInfo.allInfo.gold,true);
						TalkingDataAnalytics.CurrencyReward(contents[i].count,true,spreeName);
						break;
					//赠送钻石
					case 1:	
						GameData.diamondCount=CommonUtil.GetDataInt("DiamondCount",20);
						UserAllInfo.allInfo.diamond = GameData.diamondCount += contents[i].count;
						CommonUtil.SetDataInt("DiamondCount",UserAllInfo.allInfo.diamond,true);
						TalkingDataAnalytics.CurrencyReward(contents[i].count,false,spreeName);
						break;
					//赠送导弹道具
					case 2:	
						PropDatas prop1 = UserAllInfo.allInfo.propDatas[6];
						PropSaveData prop1_1 = GameData.propDatas[6];
						// The chained assignment adds the count to the GameData slot and copies
						// the result into UserAllInfo, so both hold the same value.
						prop1.propCount = prop1_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+6+"Count",GameData.propDatas[6].propCount, true);
						TalkingDataAnalytics.ItemPurchase("导弹",contents[i].count,null);
						break;
					//赠送开局冲刺道具
					case 3:	
						PropDatas prop2 = UserAllInfo.allInfo.propDatas[1];
						PropSaveData prop2_1 = GameData.propDatas[1];
						prop2.propCount = prop2_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+1+"Count",GameData.propDatas[1].propCount, true);
						TalkingDataAnalytics.ItemPurchase("开局冲刺",contents[i].count,null);
						break;
					//赠送转换道具
					case 4:	
						PropDatas prop3 = UserAllInfo.allInfo.propDatas[2];
						PropSaveData prop3_1 = GameData.propDatas[2];
						prop3.propCount = prop3_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+2+"Count",GameData.propDatas[2].propCount, true);
						TalkingDataAnalytics.ItemPurchase("氮气翻倍",contents[i].count,null);
						break;
					//赠送防护道具
					case 5:	
						PropDatas prop4 = UserAllInfo.allInfo.propDatas[3];
						PropSaveData prop4_1 = GameData.propDatas[3];
						prop4.propCount = prop4_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+3+"Count",GameData.propDatas[3].propCount, true);
						TalkingDataAnalytics.ItemPurchase("抵御伤害",contents[i].count,null);
						break;
					//赠送机器倍增道具
					case 6:	
						PropDatas prop5 = UserAllInfo.allInfo.propDatas[4];
						PropSaveData prop5_1 = GameData.propDatas[4];
						prop5.propCount = prop5_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+4+"Count",GameData.propDatas[4].propCount, true);
						TalkingDataAnalytics.ItemPurchase("重置加速",contents[i].count,null);
						break;
						//赠送属性提升道具
					case 7:	
						PropDatas prop6 = UserAllInfo.allInfo.propDatas[5];
						PropSaveData prop6_1 = GameData.propDatas[5];
						prop6.propCount = prop6_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+5+"Count",GameData.propDatas[5].propCount, true);
						TalkingDataAnalytics.ItemPurchase("提升属性",contents[i].count,null);
						break;
					//仙人掌
					case 8:	
						WeaponDatas weapon1 = UserAllInfo.allInfo.weaponDatas[3];
						WeaponSaveData weapon1_1 = GameData.weaponDatas[3];
						weapon1.weaponCount = weapon1_1.weaponCount += contents[i].count;
						CommonUtil.SetDataInt("Weapon"+3+"Count",GameData.weaponDatas[3].weaponCount, true);
						TalkingDataAnalytics.ItemPurchase("仙人掌",contents[i].count,null);
						break;
					//链条
					case 9:	
						WeaponDatas weapon2 = UserAllInfo.allInfo.weaponDatas[2];
						WeaponSaveData weapon2_1 = GameData.weaponDatas[2];
						weapon2.weaponCount = weapon2_1.weaponCount += contents[i].count;
						CommonUtil.SetDataInt("Weapon"+2+"Count",GameData.weaponDatas[2].weaponCount, true);
						TalkingDataAnalytics.ItemPurchase("链条",contents[i].count,null);
						break;
					//木棒
					case 10:	
						WeaponDatas weapon3 = UserAllInfo.allInfo.weaponDatas[1];
						WeaponSaveData weapon3_1 = GameData.weaponDatas[1];
						weapon3.weaponCount = weapon3_1.weaponCount += contents[i].count;
						CommonUtil.SetDataInt("Weapon"+1+"Count",GameData.weaponDatas[1].weaponCount, true);
						TalkingDataAnalytics.ItemPurchase("棒球棍",contents[i].count,null);
						break;
					//摩托车
					case 11:
						MotorData motorTmp = MotorShowController.instance.GetMotorDataFromBack(contents[i].count);
						// A locked motor is unlocked and set as not hired in both stores and in
						// saved data, then its display data is refreshed with Update.
						if(motorTmp.isLock){
							//解锁摩托车
							GameData.motorDatas[contents[i].count].isLock=UserAllInfo.allInfo.motorDatas[contents[i].count].isLock=false;
							CommonUtil.SetDataBool("Motor"+contents[i].count+"Lock",false);
							//未雇佣
							GameData.motorDatas[contents[i].count].isHired = UserAllInfo.allInfo.motorDatas[contents[i].count].isHired = false;
							CommonUtil.SetDataBool("Motor"+contents[i].count+"Hired",false);
							motorTmp.Update();

							TalkingDataAnalytics.ItemPurchase("购买摩托:"+MotorShowController.instance.GetMotorDataFromBack(contents[i].count).motorName,1,null);
							// In the garage, the view moves to the new motor if another one is
							// selected, then the buy-button animation plays.
							if(MenuRootController.instance.currentType()==MenuType.GARAGE){
								if(MotorShowController.instance.SelectedMotor().motorIndex!=contents[i].count){
									MotorShowController.instance.ShowByRealIndex(contents[i].count);
								}
								BuyMotorButton.instance.StartAnimation();
							}
						}else{
							// An already-unlocked motor is paid out as its unlock cost in gold or
							// diamonds instead, and isConvert records this.
							switch(motorTmp.unLockCost.type){
							case CostType.Gold:
								GameData.goldCount=CommonUtil.GetDataInt("GoldCount",500);
								UserAllInfo.allInfo.gold = GameData.goldCount += motorTmp.unLockCost.value;
								CommonUtil.SetDataInt("GoldCount",UserAllInfo.allInfo.gold,true);
								TalkingDataAnalytics.CurrencyReward(motorTmp.unLockCost.value,true,spreeName);
								break;
							case CostType.Diamond:
							case CostType.Lottery:
								GameData.diamondCount=CommonUtil.GetDataInt("DiamondCount",20);
								UserAllInfo.allInfo.diamond = GameData.diamondCount += motorTmp.unLockCost.value;
								CommonUtil.SetDataInt("DiamondCount",UserAllInfo.allInfo.diamond,true);
								TalkingDataAnalytics.CurrencyReward(motorTmp.unLockCost.value,false,spreeName);
								break;
							}
							isConvert=true;
						}
						break;
					//赛季关卡解锁
					case 12:
						// Starts at season 1 and stops before count, opening each season and its
						// first level; e.g. count 3 unlocks seasons 1 and 2.
						for (int k = 1; k < contents[i].count; k++) {
							GameData.seasonDatas[k].isLock=UserAllInfo.allInfo.seasonDatas[k].isLock=false;
							CommonUtil.SetDataBool("Season"+k+"Lock",false);
							GameData.seasonDatas[k].levelDatas[0].isLock=UserAllInfo.allInfo.seasonDatas[k].levelDatas[0].isLock=false;
							TalkingDataAnalytics.ItemPurchase("关卡解锁S:"+k+"L:0",1,null);
							CommonUtil.SetDataBool("Season"+k+"Level"+0+"Lock",false);
							TalkingDataAnalytics.ItemPurchase("赛季解锁S:"+k,1,null);
						}
						break;
					//氮气瓶道具
					case 13:	
						PropDatas prop7 = UserAllInfo.allInfo.propDatas[7];
						PropSaveData prop7_1 = GameData.propDatas[7];
						prop7.propCount = prop7_1.propCount += contents[i].count;
						CommonUtil.SetDataInt("Prop"+7+"Count",GameData.propDatas[7].propCount, true);
						TalkingDataAnalytics.ItemPurchase("氮气瓶",contents[i].count,null);
						break;
					default:
						break;
					}
				}
			}
			// Reusable packs skip this, so only one-time packs are marked bought.
			if(!isBuyMore){
				this.hasBuy=true;
				//保存该套餐已经购买
				CommonUtil.SetDataBool("Spree"+this.spreeId,true);
			}
			// A first-purchase pack also sets the global first-purchase flag in both stores and in
			// saved data.
			if(costType == SpreeCostType.FirstSpree){
				GameData.hasBuyFirstSpree = UserAllInfo.allInfo.settingDatas.hasBuyFirstSpree = true;
				CommonUtil.SetDataBool("hasBuyFirstSpree",true);
			}
		}
	}
}
