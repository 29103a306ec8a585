/*
 * Holds competition data from parsed responses and turns one chosen competition into a LevelData
 * for play. CompetitionController is a scene singleton: Awake publishes it in instance, the public
 * arrays hold the response data, UpdateData restores each competition's isNew flag from local
 * storage, and the count and lookup helpers read those arrays. SelectCompLevelData fills the
 * summary controller's compLevel from a CompetitionDatas, with GetLevelMap supplying map and scene
 * names and GetAiInfo building the opponents. The serializable classes below mirror the JSON
 * payloads, and MultiRewardInfo and MultiReward turn a numbered reward object into display
 * entries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CompetitionController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it is null until that runs; if several controllers awake, the last one
	/// wins.
	/// </summary>
	public static CompetitionController instance;
	//赛事请求的回调
	public CompetitionDatas[] competitions;
	//获取赛事排名回调
	public CompetitionResult[] compResults;
	//获取赛事奖励回调
	public CompetitionFinishReward[] playerRewards;
	//上次完成的赛事回调
	public FinishedCompetition[] finishedCompetitions;
	//计算完成赛事奖励回调
	public ArrayList[] finishedRewards;
	//开始赛事时，暂时保存的关卡数据
	public LevelData compLevelData;
	//反馈时留下的联系方式和地址
	public TelAndAddress telAndAddress;

	//用来记录是否是新开始的赛事，用来取到本地保存中的新赛事值等
	public string newComp = string.Empty;
	//用来记录是否是新完成的赛事，用来播放新赛事动画
	public string tempComp = string.Empty;

	//赛事列表响应状态
	public bool hasComp = false;
	//赛事排名响应状态
	public bool hasPlayersRanking = false;
	//获取发行赛事时的玩家排名响应状态
	public bool hasMyRanking = false;
	//获取奖励响应状态
	public bool hasReward = false;

	//赛事奖励
	public ArrayList exchangeRewards;
	public int[] exchangeRewardsArray;

	#region 赛事接口方法集
	void Awake()
	{
		instance = this;
	}

	//赛事数据更新
	public void UpdateData()
	{
		// Nothing to refresh before the competition list has been assigned.
		if(competitions == null)
			return;

		for(int i = 0; i < competitions.Length; i++)
		{
			// The key is "Comp" + actId + "New", so actId 12 reads "Comp12New"; true is passed as
			// the second argument, matching isNew's initial value, and because isNew is ignored by
			// JSON this is where it is set from storage.
			competitions[i].isNew = CommonUtil.GetDataBool("Comp" + competitions[i].actId + "New", true);
		}
	}

	/// <summary>
	/// Returns 0 instead of throwing while competitions is still null.
	/// </summary>
	public int GetCompCount()
	{
		return competitions == null ? 0 : competitions.Length;
	}

	/// <summary>
	/// Counts entries whose isNew is true, so the result is only current if UpdateData ran after
	/// competitions was last replaced.
	/// </summary>
	public int GetNewCompCount()
	{
		int count = 0;
		if(competitions != null)
		{
			for(int i = 0; i < competitions.Length; i++)
			{
				if(competitions[i].isNew) count++;
			}
		}
		return count;
	}

	//通过id查找赛事数据
	public CompetitionDatas GetCompetitionById(int actId )
	{
		if(competitions == null)
			return null;

		foreach(CompetitionDatas data in competitions)
		{
			if(data.actId == actId )
				return data;
		}

		return null;
	}

	//通过了赛事数据，开始赛事
	public LevelData SelectCompLevelData(CompetitionDatas data)
	{
		compLevelData = CompetitionSummaryController.Instance.compLevel;

		compLevelData.isNeedUpdate = false;
		compLevelData.levelName = data.actName;
		compLevelData.lapCount = data.lapCount;
		// actDirection drives two settings: 1 gives a reversed track and spawn index 1, while 0
		// gives a forward track and spawn index 0.
		compLevelData.isReverse = data.actDirection == 1;
		compLevelData.spawnIndex = data.actDirection;
		// Only actModel 1 selects the fence mode; any other value, including 0, selects a race.
		compLevelData.levelType = data.actModel == 1 ? LevelType.CompetitionFence : LevelType.CompetitionRace;

		if(compLevelData.levelType == LevelType.CompetitionFence)
		{
			// Fence mode has no AI riders, and playerCount is 1 in all three entries.
			compLevelData.aiInfos = new LevelAIInfo[0];
			compLevelData.playerCount = new int[] { 1, 1, 1 };
		}
		else
		{
			// Race mode builds its opponents from the competition's ai list, and playerCount is 8
			// in all three entries.
			compLevelData.aiInfos = GetAiInfo(data.ai);
			compLevelData.playerCount = new int[] { 8, 8, 8 };
		}

		//给关卡选择地图信息
		GetLevelMap(data.actMap);
	
		return compLevelData;
	}

	//给关卡添加地图信息
	private void GetLevelMap(int mapId)
	{
		// Maps the map id to an icon and a scene: 0–2 Bridge, 3–5 City, 6, 7 and 12 Snow, 8, 9 and
		// 13 Dust, 10, 11 and 14 Mountain, 15–17 Space. For example, id 13 gives Icon_Map_Dust_3
		// in Level_Dust.
		switch(mapId)
		{
		case 0:
			compLevelData.levelMap = "Icon_Map_Bridge_1";
			compLevelData.levelScene = "Level_Bridge";
			break;
		case 1:
			compLevelData.levelMap = "Icon_Map_Bridge_2";
			compLevelData.levelScene = "Level_Bridge";
			break;
		case 2:
			compLevelData.levelMap = "Icon_Map_Bridge_3";
			compLevelData.levelScene = "Level_Bridge";
			break;
		case 3:
			compLevelData.levelMap = "Icon_Map_City_1";
			compLevelData.levelScene = "Level_City";
			break;
		case 4:
			compLevelData.levelMap = "Icon_Map_City_2";
			compLevelData.levelScene = "Level_City";
			break;
		case 5:
			compLevelData.levelMap = "Icon_Map_City_3";
			compLevelData.levelScene = "Level_City";
			break;
		case 6:
			compLevelData.levelMap = "Icon_Map_Snow_1";
			compLevelData.levelScene = "Level_Snow";
			break;
		case 7:
			compLevelData.levelMap = "Icon_Map_Snow_2";
			compLevelData.levelScene = "Level_Snow";
			break;
		case 8:
			compLevelData.levelMap = "Icon_Map_Dust_1";
			compLevelData.levelScene = "Level_Dust";
			break;
		case 9:
			compLevelData.levelMap = "Icon_Map_Dust_2";
			compLevelData.levelScene = "Level_Dust";
			break;
		case 10:
			compLevelData.levelMap = "Icon_Map_Mountain_1";
			compLevelData.levelScene = "Level_Mountain";
			break;
		case 11:
			compLevelData.levelMap = "Icon_Map_Mountain_2";
			compLevelData.levelScene = "Level_Mountain";
			break;
		case 12:
			compLevelData.levelMap = "Icon_Map_Snow_3";
			compLevelData.levelScene = "Level_Snow";
			break;
		case 13:
			compLevelData.levelMap = "Icon_Map_Dust_3";
			compLevelData.levelScene = "Level_Dust";
			break;
		case 14:
			compLevelData.levelMap = "Icon_Map_Mountain_3";
			compLevelData.levelScene = "Level_Mountain";
			break;
		case 15:
			compLevelData.levelMap = "Icon_Map_Space_1";
			compLevelData.levelScene = "Level_Space";
			break;
		case 16:
			compLevelData.levelMap = "Icon_Map_Space_2";
			compLevelData.levelScene = "Level_Space";
			break;
		case 17:
			compLevelData.levelMap = "Icon_Map_Space_3";
			compLevelData.levelScene = "Level_Space";
			break;
		// Ids outside 0–17 change nothing, so levelMap and levelScene keep whatever compLevelData
		// already held.
		default:
			break;
		}
	}

	//初始化AI数据
	private LevelAIInfo[] GetAiInfo(AiDatas[] ai)
	{
		// The result always has 9 slots, whatever ai.Length is; index i mirrors ai[i], and slots
		// after the last AI entry stay null.
		LevelAIInfo[] levelAiInfo = new LevelAIInfo[9];
		for(int i = 0; i < ai.Length; i++)
		{
			levelAiInfo[i] = new LevelAIInfo();
			// personId is stored as the AI's level.
			levelAiInfo[i].aiLevel = ai[i].personId;

			// motorId 0–14 picks a motor type; any other id falls back to ChuangZhanJi.
			switch(ai[i].motorId)
			{
			case 0:
				levelAiInfo[i].motorType = MotorType.HaoJue;
				break;
			case 1:
				levelAiInfo[i].motorType = MotorType.LiFan;
				break;
			case 2:
				levelAiInfo[i].motorType = MotorType.ChuanQi;
				break;
			case 3:
				levelAiInfo[i].motorType = MotorType.LinMu;
				break;
			case 4:
				levelAiInfo[i].motorType = MotorType.YAMAHA;
				break;
			case 5:
				levelAiInfo[i].motorType = MotorType.BenTian;
				break;
			case 6:
				levelAiInfo[i].motorType = MotorType.HaLei;
				break;
			case 7:
				levelAiInfo[i].motorType = MotorType.BaoMa;
				break;
			case 8:
				levelAiInfo[i].motorType = MotorType.DaoQi;
				break;
			case 9:
				levelAiInfo[i].motorType = MotorType.FaLaLi;
				break;
			case 10:
				levelAiInfo[i].motorType = MotorType.ChuangZhanJi;
				break;
			case 11:
				levelAiInfo[i].motorType = MotorType.DuKaBin;
				break;
			case 12:
				levelAiInfo[i].motorType = MotorType.ChaoNeng;
				break;
			case 13:
				levelAiInfo[i].motorType = MotorType.BianFuZhanChe;
				break;
			case 14:
				levelAiInfo[i].motorType = MotorType.Lutesi;
				break;
			default:
				levelAiInfo[i].motorType = MotorType.ChuangZhanJi;
				break;
			}

			// weaponId 0–3 picks a weapon; other ids have no case, so weaponType keeps the value a
			// new LevelAIInfo starts with.
			switch(ai[i].weaponId)
			{
			case 0:
				levelAiInfo[i].weaponType = WeaponType.Boots;
				break;
			case 1:
				levelAiInfo[i].weaponType = WeaponType.Bat;
				break;
			case 2:
				levelAiInfo[i].weaponType = WeaponType.Chain;
				break;
			case 3:
				levelAiInfo[i].weaponType = WeaponType.Cactus;
				break;
			}
		}

		return levelAiInfo;
	}

	#endregion
}

#region 赛事数据类

/// <summary>
/// One competition as received: actMap goes to GetLevelMap, and actDirection, actModel, lapCount
/// and ai configure the level in SelectCompLevelData.
/// </summary>
[Serializable]
public class CompetitionDatas
{
	public int actId;
	public int lapCount;
	public string actName;
	public int finishTime;
	public int playerNum;
	public int isFinish;
	public int actMap;
	public int actDirection;
	public int actModel;
	public string limits;
	public int isFirst;

	public AiDatas[] ai;
	public CompetitionReward[] award;

	/// <summary>
	/// This and the following ignored members are neither read from nor written to JSON. isNew
	/// comes from local storage through UpdateData, and EndTime is recomputed from finishTime by
	/// UI.UIInfo.GetTime on every read.
	/// </summary>
	[JsonIgnore]
	public bool isNew = true;
	//记录本地玩家的排名，default == 0
	[JsonIgnore]
	public int playerRanking;
	//记录本地玩家的完成比赛时间
	[JsonIgnore]
	public float recordTime;
	//不查询本地赛事数据，直接返回的结束时间，用于首页比赛倒计时显示
	[JsonIgnore]
	public DateTime EndTime{ get{ return UI.UIInfo.GetTime(finishTime.ToString()); } }
}

//ai数据
[Serializable]
public class AiDatas
{
	public int aiId;
	public int personId;
	public int motorId;
	public int weaponId;
}

//奖励数据
[Serializable]
public class CompetitionReward
{
	public int actid;
	public int ranking;
	public int condition;
	public string timebefore;
	public int awardtype;
	public int awardcount;
}

//完赛并已经领取的奖励
[Serializable]
public class CompetitionFinishReward
{
	//赛事ID
	public int actid;
	//奖励类型
	public int awardtype;
	//奖励数量
	public int awardcount;
	//完成赛事的地图
	public int actmap;
	//完成赛事的赛事名称
	public string actname;

	public override string ToString ()
	{
		return string.Format ("[CompetitionFinishReward: actid={0}, awardtype={1}, awardcount={2}, actmap={3}, actname={4}]", actid, awardtype, awardcount, actmap, actname);
	}
}

//赛事比赛成绩
[Serializable]
public class CompetitionResult
{
	//昵称
	public string nickName;
	//使用的车辆
	public int motorId;
	//名次
	public int ranking;
	//时间
	public float recordTime;
}

//上次完成的赛事对象
public class FinishedCompetition
{
	//赛事ID
	public int actId;
	//完成赛事的地图
	public int actMap;
	//完成赛事的赛事名称
	public string actName;
	//奖励信息
	public CalculatedRewardInfo calculatedRewardInfo;
	public bool isGetReward;

	/// <summary>
	/// Each instance gets its own 15-entry reward list; actId is still 0 at this point, so a new
	/// list is all zeros.
	/// </summary>
	public FinishedCompetition()
	{
		calculatedRewardInfo = new CalculatedRewardInfo();
		calculatedRewardInfo.rewardInfo[0] = actId;
	}
}

//赛事奖励
public class CalculatedRewardInfo
{
	/// <summary>
	/// The constructor fills the list up to its capacity of 15 with boxed int zeros, giving indexes
	/// 0–14; ArrayList's indexer throws for indexes at or past Count, so without these zeros no
	/// slot could be assigned by index.
	/// </summary>
	public ArrayList rewardInfo = new ArrayList(15);

	public CalculatedRewardInfo()
	{
		for (int i = 0; i < rewardInfo.Capacity; i++) 
		{
			rewardInfo.Add(0);
		}
	}
}

//反馈时储存的联系方式及地址
public class TelAndAddress
{
	public string nickname;
	public string phone;
	public string address;
	public string qq;
}

#endregion

#region 多赛事娱乐奖励
/// <summary>
/// Exactly eight MultiReward slots are created up front, so SetRewardInfo can fill them by index
/// without null checks.
/// </summary>
public class MultiRewardInfo
{
	public MultiReward[] rewards;
	public MultiRewardInfo()
	{
		rewards = new MultiReward[8];
		for(int i = 0; i < 8; i++)
		{
			rewards[i] = new MultiReward();
		}
	}

	public void SetRewardInfo(Newtonsoft.Json.Linq.JObject json)
	{
		if(json == null)
			return;
		// Only the keys "0" to "7" are read; other keys are ignored, and a missing key leaves that
		// slot as it was.
		for(int i = 0; i < 8; i++)
		{
			if(json[i.ToString()] != null)
			{
				// The value is turned back into text and parsed again, so it may be a nested
				// object or a string that holds object JSON; any other value makes JObject.Parse
				// throw.
				string s = json[i.ToString()].ToString();
				Newtonsoft.Json.Linq.JObject jsonObject = Newtonsoft.Json.Linq.JObject.Parse(s);
				rewards[i].SetReward(jsonObject);
			}
		}
	}
}

/// <summary>
/// 多赛事奖励
/// </summary>
public class MultiReward
{
	public List<MultiRewardData> rwdList;
	public MultiReward()
	{
	}

	public void SetReward(Newtonsoft.Json.Linq.JObject json)
	{
		// A null object leaves rwdList unchanged, which means it stays null if no reward was ever
		// set.
		if(json == null)
			return;
		
		SetData(json);
	}

	private void SetData(Newtonsoft.Json.Linq.JObject json)
	{
		// Each call replaces the list, so entries from an earlier call do not accumulate.
		rwdList = new List<MultiRewardData>();
		// Adds one entry per property, in the JSON's property order; for example, {"0":100,"2":3}
		// gives Gold 100, then Prop_Missile 3.
		foreach(Newtonsoft.Json.Linq.JProperty property in json.Properties())
		{
			MultiRewardData data = new MultiRewardData();
			switch(property.Name)
			{
			case "0":
				data.type = MultiRewardType.Gold;
				data.sign = "g";
				data.name = "金币";
				data.icon = "Icon_UI_Gold";
				// Like every case below, int.Parse throws on a count that is not an integer or is
				// out of range, which stops the rest of the list from being built.
				data.count = int.Parse(property.Value.ToString());
				break;
			case "1":
				data.type = MultiRewardType.Diamond;
				data.sign = "d";
				data.name = "钻石";
				data.icon = "Icon_UI_Gem";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "2":
				data.type = MultiRewardType.Prop_Missile;
				data.sign = "p6";
				data.name = "导弹道具";
				data.icon = "Icon_Prop_Missile";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "3":
				data.type = MultiRewardType.Prop_StartSprint;
				data.sign = "p1";
				data.name = "开局冲刺";
				data.icon = "Icon_Prop_StartSprint";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "4":
				data.type = MultiRewardType.Prop_Reserve_Double;
				data.sign = "p2";
				data.name = "氮气翻倍";
				data.icon = "Icon_Prop_Reserve_Doubled";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "5":
				data.type = MultiRewardType.Prop_Shield;
				data.sign = "p3";
				data.name = "抵御伤害";
				data.icon = "Icon_Prop_Shield";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "6":
				data.type = MultiRewardType.Prop_RevivalSprint;
				data.sign = "p4";
				data.name = "重置加速";
				data.icon = "Icon_Prop_RevivalSprint";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "7":
				data.type = MultiRewardType.Prop_Performance;
				data.sign = "p5";
				data.name = "提升属性";
				data.icon = "Icon_Prop_Performance";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "8":
				data.type = MultiRewardType.Weapon_Cactus;
				data.sign = "w3";
				data.name = "仙人掌";
				data.icon = "Icon_Weapon_Cactus_Small";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "9":
				data.type = MultiRewardType.Weapon_Chain;
				data.sign = "w2";
				data.name = "链条";
				data.icon = "Icon_Weapon_Chain_Small";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "10":
				data.type = MultiRewardType.Weapon_Bat;
				data.sign = "w1";
				data.name = "棒球棍";
				data.icon = "Icon_Weapon_Bat_Small";
				data.count = int.Parse(property.Value.ToString());
				break;
			case "11":
				data.type = MultiRewardType.Prop_AddNitrogen;
				data.sign = "p7";
				data.name = "氮气瓶";
				data.icon = "Icon_Prop_Nitrogen";
				data.count = int.Parse(property.Value.ToString());
				break;
			}
			// Property names outside "0"–"11" still add an entry, with the default type, null
			// strings and count 0.
			rwdList.Add(data);
		}
	}

	private static Dictionary<string, int> pu;
}

/// <summary>
/// One display entry: a reward type plus the sign code, label, icon name and quantity that
/// MultiReward.SetData assigns.
/// </summary>
public class MultiRewardData
{
	public MultiRewardType type;
	public string sign;
	public string name;
	public string icon;
	public int count;
}
#endregion
