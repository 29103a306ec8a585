/*
 * Runs the startup login sequence and keeps the player's progress in step between local key-value
 * storage and a web server, all through the shared UserAllInfo.allInfo object. Login asks the
 * server for feature switches, loads local data, then fetches the full account on a first run or
 * only server-side content otherwise. Any failed request falls back to entering the game with
 * local data and scheduling an upload. Uploads send the stored snapshot's patch and repeat every
 * 180 seconds until a send succeeds or nothing is left to send. Load* methods fill allInfo from
 * storage and Set* methods write it back under the same keys.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Newtonsoft.Json.Linq;
using UI;

namespace Client {

	/// <summary>
	/// Awake publishes this component as a static singleton and Start keeps it across scene loads;
	/// the repeating upload timer runs on this object, and Unity stops Invoke calls when their
	/// object is destroyed.
	/// </summary>
	public class ClientLogin : MonoBehaviour {

		/// <summary>
		/// Assigned outside this class; its StartGame call is where every login path ends, whether
		/// online or offline.
		/// </summary>
		public LogoController logoController;

		/// <summary>
		/// Set in Awake, so a later instance's Awake replaces it; other objects reach the login
		/// flow through this field.
		/// </summary>
		public static ClientLogin instance;

		/// <summary>
		/// Set to true only after GetServerInfoNew succeeds and never reset in this class.
		/// </summary>
		public bool isGetLoginData = false;

		/// <summary>
		/// Awake runs before any Start, so other objects can already use instance in their Start.
		/// </summary>
		void Awake() {
			instance = this;
		}

		// Use this for initialization
		void Start () {
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// A failed login is handled the same as an unsuccessful Login request: enter offline with
		/// local data.
		/// </summary>
		public void DoLoginFail() {
			ContinueEnter();
		}

		public void QuitGame() {
			Application.Quit();
		}

		/// <summary>
		/// Offline entry: local data is loaded before StartGame so the game starts with stored
		/// values, and an upload is scheduled because the server was not reached.
		/// </summary>
		public void ContinueEnter() {
			AccountLoginController.instance.ShowLoading(true);
			LoadLocalData();
			logoController.StartGame();

			TryInvokePostAllInfo();
		}

		/// <summary>
		/// Used when a server call fails after Login has already loaded local data, so no reload
		/// happens here; it still schedules an upload.
		/// </summary>
		public void EnterWithPost() {
			logoController.StartGame();
			TryInvokePostAllInfo();
		}

		/// <summary>
		/// Success path: the server answered, so no upload is scheduled here.
		/// </summary>
		public void Enter() {
			logoController.StartGame();
		}

		public void Login(){
			TalkingDataAnalytics.SetAccount();
			AccountLoginController.instance.ShowLoading(true);
			// Restores the pending-upload flag saved by TryInvokePostAllInfo or
			// CancelInvokePostAllInfo, before any request is made.
			GameData.IsNeedPost = CommonUtil.GetDataBool("isNeedPost", false);
			// The request carries the channel and version ids; the callback decides between the
			// online and the offline path.
			WebManager.Ins.AddItem(new WebItem() {
				A = "Login",
				P = new JArray() {
					UserAllInfo.allInfo.channelId,
					UserAllInfo.allInfo.versionId
				},
				M = "User",
				Callback = delegate(WebItem callback) {
					// Any non-success callback type, including no connection, goes to
					// ContinueEnter.
					if (callback.CallBackType == WebCallBackType.Success)
					{
						JObject upObj = JObject.Parse(callback.content);
						// Only code 10003 carries feature switches; other codes skip them but
						// still continue with local data and the next request.
						int Code = int.Parse (upObj ["Code"].ToString ());
						if (Code == 10003) {
							// The result array is read by position: indexes 0 to 14 each feed one
							// switch as a string, so the server's order must match these calls.
							FunctionSwitchController.instance.UpdateShowInsertAds (upObj ["result"] [0].ToString ());
							FunctionSwitchController.instance.UpdateShowReview (upObj ["result"] [1].ToString ());
							FunctionSwitchController.instance.UpdateAutoPay (upObj ["result"] [2].ToString ());
							FunctionSwitchController.instance.UpdateShowExchange (upObj ["result"] [3].ToString ());
							FunctionSwitchController.instance.UpdateShowMoreGame (upObj ["result"] [4].ToString ());
							FunctionSwitchController.instance.UpdateFreeGoldLotteryTime (upObj ["result"] [5].ToString ());
							FunctionSwitchController.instance.UpdateFreeDiamondLotteryTime (upObj ["result"] [6].ToString ());
							FunctionSwitchController.instance.UpdateForceGuideInfo (upObj ["result"] [7].ToString ());
							FunctionSwitchController.instance.UpdateCompetitionModeInfo (upObj ["result"] [8].ToString ());
							FunctionSwitchController.instance.UpdateMultiplayerModeInfo (upObj ["result"] [9].ToString ());
							FunctionSwitchController.instance.UpdateLotteryOpenInfo (upObj ["result"] [10].ToString ());
							FunctionSwitchController.instance.UpdateMaxPayValue (upObj ["result"] [11].ToString ());
							FunctionSwitchController.instance.UpdateShowWeRec (upObj ["result"] [12].ToString ());
							FunctionSwitchController.instance.UpdateShowGetFreeDiamond (upObj ["result"] [13].ToString ());
							FunctionSwitchController.instance.UpdateDynamicSpreeShowType (upObj ["result"] [14].ToString ());
						}
						// Local data must be loaded before the branch, because isFirstIntoGame is
						// read from storage by LoadLocalSettingData.
						LoadLocalData ();
						// A first run downloads the whole account with GetAllInfo, which then
						// calls GetServerInfo; later runs keep local data and call only
						// GetServerInfo.
						if (UserAllInfo.allInfo.settingDatas.isFirstIntoGame) {
							GetAllInfo();
						} else {
							GetServerInfo();
						}
					}
					else
					{
						ContinueEnter();
					}
				}
			});
		}

		/// <summary>
		/// Same as PostLocalData; next receives the outcome of the attempt.
		/// </summary>
		public void TryToPostAllData (Action<WebCallBackType> next = null) {
			PostLocalData(next);
		}

		/// <summary>
		/// Target of InvokeRepeating and CancelInvoke by its string name, so renaming it breaks the
		/// timer calls in TryInvokePostAllInfo and CancelInvokePostAllInfo.
		/// </summary>
		public void InvokePostAllInfo() {
			PostLocalData();
		}

		/// <summary>
		/// When offline, next gets NoConnect and the timer is left as it is, so a scheduled retry
		/// still fires later.
		/// </summary>
		public void PostLocalData(Action<WebCallBackType> next = null)  {
			if (Interface.isNetworkConnected()) {
				PostAllInfo(next);
			} else {
				if (next != null) {
					next(WebCallBackType.NoConnect);
				}
			}
		}

		public void PostAllInfo(Action<WebCallBackType> next = null) {
			// The current allInfo is turned into a JObject through a JSON round trip; this upObj
			// is captured by the callback below.
			JObject upObj = JObject.Parse(JsonConvert.SerializeObject(UserAllInfo.allInfo));
			UserAllInfo.sc.Init(upObj);
			// An empty stored snapshot is treated as nothing to send: the timer is cancelled and
			// next gets Success.
			string scStr = CommonUtil.GetDataString("shortcut", string.Empty);

			if (scStr.Equals (string.Empty)) {
				CancelInvokePostAllInfo();
				if (next != null) {
					next(WebCallBackType.Success);
				}
				return;
			}
			// The snapshot initialised above is replaced by the one read from storage; the patch
			// comes from this stored snapshot.
			UserAllInfo.sc = JsonConvert.DeserializeObject<SCHelper>(scStr);

			JObject objectToPost = UserAllInfo.sc.ToPatch();

			// A patch with no properties is also reported as Success without a request, and the
			// pending flag is cleared.
			if (objectToPost.HasValues) {
				WebManager.Ins.AddItem(Interface.webItem = new WebItem() {
					A = "PostAllInfo",
					P = new JArray() {
						objectToPost
					},
					M = "User",
					Callback = delegate(WebItem callback) {
						if (callback.Success) {
							// The snapshot is rebuilt from upObj, the state serialised when this
							// post began rather than at callback time, then stored.
							UserAllInfo.sc.Init(upObj);
							CommonUtil.SetDataString("shortcut", JsonConvert.SerializeObject(UserAllInfo.sc), true);
							CancelInvokePostAllInfo();
						} else {
							// On failure the timer is restarted, so the next attempt comes after 5
							// seconds and then every 180.
							TryInvokePostAllInfo();
						}
						// next gets the raw callback type on both success and failure.
						if (next != null) {
							next(callback.CallBackType);
						}
					}
				});
			} else {
				CancelInvokePostAllInfo();
				if (next != null) {
					next(WebCallBackType.Success);
				}
			}
		}

		/// <summary>
		/// Sets and persists the pending flag, then restarts the timer: the first call comes after
		/// 5 seconds, then every 180 seconds. Cancelling first keeps repeated calls from stacking
		/// several timers.
		/// </summary>
		public void TryInvokePostAllInfo() {
			GameData.IsNeedPost = true;
			CommonUtil.SetDataBool("isNeedPost", true);
			if (IsInvoking("InvokePostAllInfo")) {
				CancelInvoke("InvokePostAllInfo");
			}
			InvokeRepeating("InvokePostAllInfo", 5f, 180f);
		}

		/// <summary>
		/// Clears and persists the pending flag and stops the timer; this is the only place in this
		/// class where repeated uploads stop.
		/// </summary>
		public void CancelInvokePostAllInfo() {
			GameData.IsNeedPost = false;
			CommonUtil.SetDataBool("isNeedPost", false);
			if (IsInvoking("InvokePostAllInfo")) {
				CancelInvoke("InvokePostAllInfo");
			}
		}

		/// <summary>
		/// First-run download: on success the server's result overwrites allInfo, isFirstIntoGame
		/// is cleared, everything is written to storage, and a fresh snapshot is stored before
		/// GetServerInfo runs.
		/// </summary>
		public void GetAllInfo(){
			WebManager.Ins.AddItem(Interface.webItem = new WebItem() {
				A = "GetAllInfo",
				P = new JArray() {UserAllInfo.allInfo.versionId},
				M = "User",
				Callback = delegate(WebItem callback) {
					if (callback.Success) {
						JObject levelObj = JObject.Parse(callback.content);
						Debug.LogError("getallinfo :"+callback.content);
						UserAllInfo.allInfo.JObjToUser(levelObj["result"] as JObject);
						// Cleared before SetLocalData so the cleared flag is saved and the next
						// start skips this download.
						UserAllInfo.allInfo.settingDatas.isFirstIntoGame = false;
						SetLocalData();
						// The snapshot is taken from the downloaded state, so the next upload's
						// patch starts from what the server just sent.
						UserAllInfo.sc.Init(JObject.Parse(JsonConvert.SerializeObject(UserAllInfo.allInfo)));
						CommonUtil.SetDataString("shortcut", JsonConvert.SerializeObject(UserAllInfo.sc), true);
						GetServerInfo();
					} else {
						// On failure the game starts with local data and an upload is scheduled.
						EnterWithPost();
					}
				}
			});
		}

		/// <summary>
		/// Fetches server-side content (notices, competitions, sprees, events, ads, month card) and
		/// then enters the game; offline or failing calls enter with an upload scheduled.
		/// </summary>
		public void GetServerInfo() {
			if (Interface.isNetworkConnected()) {
				WebManager.Ins.AddItem(Interface.webItem = new WebItem() {
					A = "GetServerInfoNew",
					P = new JArray() {
						UserAllInfo.allInfo.channelId,
						UserAllInfo.allInfo.versionId,
						UserAllInfo.allInfo.provinceId,
						UserAllInfo.allInfo.cityId,
						UserAllInfo.allInfo.networkId
					},
					M = "User",
					Callback = delegate(WebItem callback) {
						if (callback.Success) {
							isGetLoginData = true;
							if(WebManager.Ins.isShowLog) {
								Debug.LogError("GetServerInfoNew#channid:" + UserAllInfo.allInfo.channelId + " versionID: " + UserAllInfo.allInfo.versionId + "  provinceId: " + UserAllInfo.allInfo.provinceId
									+ " cityId: " + UserAllInfo.allInfo.cityId + " networkID:" + UserAllInfo.allInfo.networkId);
							}
							JObject upObj = JObject.Parse(callback.content);
							if(WebManager.Ins.isShowLog) {
								Debug.LogError ("root:" + upObj.ToString ());
							}

							// The result array is read by position: index 0 and 1 go to notices, 2
							// and 3 to competitions, 4 and 5 to sprees.
							NoticeController.instance.tempNotice = upObj ["result"] [0].ToString ();
							NoticeController.instance.noticeDatas = JsonConvert.DeserializeObject<NoticeData[]>(upObj ["result"] [1].ToString ());

							NoticeController.instance.UpdateData();

							CompetitionController.instance.tempComp = upObj ["result"] [2].ToString ();
							CompetitionController.instance.competitions = JsonConvert.DeserializeObject<CompetitionDatas[]>(upObj ["result"] [3].ToString ());

							CompetitionController.instance.UpdateData();

							DynamicSpreeController.instance.UpdateSpreeData(upObj ["result"] [4]);

							DynamicSpreeController.instance.UpdateSpreeShowInfo(upObj ["result"] [5] as JArray);


							// Indexes 6 to 8 are read only when versionId is at least 2, and index
							// 9 only when it is at least 3; index 10 is read on every version.
							if (UserAllInfo.allInfo.versionId >= 2) {
								//activity
								EventController.instance.tempEvent = upObj["result"][6].ToString();
								EventController.instance.UpdateEventData(upObj ["result"] [7]);
								EventController.instance.UpdateEventState(upObj ["result"] [8]);
							}

							if (UserAllInfo.allInfo.versionId >= 3) {
								PopupAdsController.instance.SetAdsList(upObj ["result"] [9]);

							}

							// If the token is null, isMonthAvailable keeps whatever value it
							// already held.
							JToken imonthToken = upObj ["result"] [10];
							if (imonthToken != null) {
								UserAllInfo.allInfo.isMonthAvailable = (bool)imonthToken;
							} else {
								Debug.LogError("imonthToken is null :");
							}
							Debug.LogError("is month card receive :" +UserAllInfo.allInfo.isMonthAvailable);

							// Entering the game here schedules no upload.
							Enter();
						}
						else
						{
							EnterWithPost();
						}
					}
				});
			} else {
				// No network: skip the request and enter with local data and a scheduled upload.
				EnterWithPost();
			}
		}

		/// <summary>
		/// Refreshes only the spree display from the GetPlaceNew result; on failure nothing changes
		/// and no fallback runs.
		/// </summary>
		public void GetSpreeInfo (){

			WebManager.Ins.AddItem(Interface.webItem = new WebItem() {
				A = "GetPlaceNew",
				P = new JArray() {
					UserAllInfo.allInfo.channelId,
					UserAllInfo.allInfo.versionId,
					UserAllInfo.allInfo.provinceId,
					UserAllInfo.allInfo.cityId,
					UserAllInfo.allInfo.networkId
				},
				M = "Spree",
				Callback = delegate(WebItem callback) {
					if (callback.Success) {
						
						if(WebManager.Ins.isShowLog) {
							Debug.LogError("GetPlaceNew#channid:" + UserAllInfo.allInfo.channelId + " versionID: " + UserAllInfo.allInfo.versionId + "  provinceId: " + UserAllInfo.allInfo.provinceId
								+ " cityId: " + UserAllInfo.allInfo.cityId + " networkID:" + UserAllInfo.allInfo.networkId);
						}
						JObject upObj = JObject.Parse(callback.content);
						Debug.LogError("GetPlaceNew:" + upObj.ToString());

						DynamicSpreeController.instance.UpdateSpreeShowInfo(upObj ["result"] as JArray);
					}
				}
			});
		}

		/// <summary>
		/// Static, so it can run without the component; each step builds new objects in allInfo's
		/// arrays, replacing what they held before.
		/// </summary>
		public static void LoadLocalData(){
			LoadLocalStoreData();
			LoadLocalPropData();
			LoadLocalWeaponData();
			LoadLocalMotorData();
			LoadLocalLevelData();
			LoadLocalMissionData();
			LoadLocalSettingData();
		}

		/// <summary>
		/// Writes allInfo back under the keys the Load methods read, plus the mission counters from
		/// SetLocalMissionCount.
		/// </summary>
		public static void SetLocalData() {
			SetLocalStoreData();
			SetLocalPropData();
			SetLocalWeaponData();
			SetLocalMotorData();
			SetLocalLevelData();
			SetLocalMissionData();
			SetLocalSettingData();

			SetLocalMissionCount();
		}

		/// <summary>
		/// Missing keys give 0 or an empty string; the exe value is kept under the Player_Level key
		/// as a float.
		/// </summary>
		public static void LoadLocalStoreData(){
			UserAllInfo.allInfo.nickname = CommonUtil.GetDataString("NickName", string.Empty);
			UserAllInfo.allInfo.iconID = CommonUtil.GetDataInt("IconID", 0);
			UserAllInfo.allInfo.exe = CommonUtil.GetDataFloat("Player_Level", 0);
			UserAllInfo.allInfo.loginCount = CommonUtil.GetDataInt("LoginCount", 0);

			UserAllInfo.allInfo.getrwdyear = CommonUtil.GetDataInt("LoginYear", 0);
			UserAllInfo.allInfo.getrwdweek = CommonUtil.GetDataInt("LoginWeekOfYear", 0);
			UserAllInfo.allInfo.getrwdday = CommonUtil.GetDataInt("LoginDayOfWeek", 0);

			UserAllInfo.allInfo.gold = CommonUtil.GetDataInt("GoldCount", 0);
			UserAllInfo.allInfo.diamond = CommonUtil.GetDataInt("DiamondCount", 0);

			UserAllInfo.allInfo.lastGoldLotteryTime = CommonUtil.GetDataLong("LastGoldLotteryTime", 0);
			UserAllInfo.allInfo.lastDiamondLotteryTime = CommonUtil.GetDataLong("LastDiamondLotteryTime", 0);
		}

		/// <summary>
		/// Fills 8 prop slots, so propDatas must hold at least 8 entries; a prop with no stored
		/// value counts as free.
		/// </summary>
		public static void LoadLocalPropData(){
			for (int i = 0; i < 8; i++) {
				UserAllInfo.allInfo.propDatas[i] = new PropDatas();
				UserAllInfo.allInfo.propDatas[i].propCount = CommonUtil.GetDataInt("Prop"+i+"Count", 0);

				UserAllInfo.allInfo.propDatas[i].isFree = CommonUtil.GetDataBool("Prop"+i+"Free", true);
			}
		}




		/// <summary>
		/// Weapon 0 is always forever. weaponShowIndex ends as the highest index with a count or
		/// forever ownership; for example counts [0,2,0,0] with none forever beyond 0 give 1, and
		/// with none owned it stays 0.
		/// </summary>
		public static void LoadLocalWeaponData() {
			for (int i = 0; i < 4; i++) {
				UserAllInfo.allInfo.weaponDatas[i] = new WeaponDatas();
				UserAllInfo.allInfo.weaponDatas[i].weaponCount = CommonUtil.GetDataInt("Weapon"+i+"Count", 0);
				UserAllInfo.allInfo.weaponDatas[i].isForever = (i == 0 ? true : CommonUtil.GetDataBool("Weapon"+i+"Forever", false));

				if (UserAllInfo.allInfo.weaponDatas [i].weaponCount > 0 || UserAllInfo.allInfo.weaponDatas [i].isForever) {
					UserAllInfo.allInfo.weaponShowIndex = i;
				}
			}
		}

		/// <summary>
		/// Motor 0 is always unlocked. Hire data is read only for locked motors, and isHired is
		/// then recomputed from hiredTimes, so a stored Hired flag with zero hires still loads as
		/// false. Each motor has 4 unit grades defaulting to 0.
		/// </summary>
		public static void LoadLocalMotorData() {
			for (int i = 0; i < 15; i++) {
				UserAllInfo.allInfo.motorDatas[i] = new MotorDatas();
				UserAllInfo.allInfo.motorDatas[i].isLock = (i == 0 ? false : CommonUtil.GetDataBool("Motor"+i+"Lock", true));
				if (UserAllInfo.allInfo.motorDatas [i].isLock) {
					UserAllInfo.allInfo.motorDatas[i].isHired = CommonUtil.GetDataBool("Motor"+i+"Hired", false);
					UserAllInfo.allInfo.motorDatas[i].hiredTimes = CommonUtil.GetDataInt("Motor"+i+"HiredTimes", 0);

				} else {
					UserAllInfo.allInfo.motorDatas[i].isHired = false;
					UserAllInfo.allInfo.motorDatas[i].hiredTimes = 0;
				}
				UserAllInfo.allInfo.motorDatas[i].isHired = UserAllInfo.allInfo.motorDatas[i].hiredTimes > 0;
				for (int j = 0; j < 4; j++) {
					UserAllInfo.allInfo.motorDatas[i].motorUnits[j] = new MotorUnitsDatas();
					UserAllInfo.allInfo.motorDatas[i].motorUnits[j].unitGrade = CommonUtil.GetDataInt("Motor"+i+"Unit"+j, 0);
				}
			}

			UserAllInfo.allInfo.motorShowIndex = CommonUtil.GetDataInt("MotorShowIndex", 0);
		}

		/// <summary>
		/// A level's stars are 3, 2 or 1 for rank 1, 2 or 3 (0 otherwise) plus one per finished
		/// task; for example rank 2 with one task gives 3. With 2 tasks the maximum is 5 per level,
		/// 30 per season and 300 in all.
		/// </summary>
		public static void LoadLocalLevelData() {
			UserAllInfo.allInfo.allStarCount = 0;
			for (int i = 0; i < 10; i++) {
				UserAllInfo.allInfo.seasonDatas[i] = new SeasonDatas();
				UserAllInfo.allInfo.seasonDatas[i].isLock = (i == 0 ? false : CommonUtil.GetDataBool("Season"+i+"Lock", true));
				UserAllInfo.allInfo.seasonDatas[i].starCount = 0;
				for (int j = 0; j < 6; j++) {
					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j] = new LevelDatas();
					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].starCount = 0;

					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].recordTime = CommonUtil.GetDataFloat("Season"+i+"Level"+j+"RecordTime", 0);
					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].playerRank = CommonUtil.GetDataInt("Season"+i+"Level"+j+"Rank", 0);
					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].starCount += (UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].playerRank <= 3 && UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].playerRank >= 1 ? 4-UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].playerRank : 0);
					// Every level of a locked season loads locked, and level 0 of an unlocked
					// season is always unlocked.
					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].isLock = (UserAllInfo.allInfo.seasonDatas[i].isLock ? true : (j == 0 ? false : CommonUtil.GetDataBool("Season"+i+"Level"+j+"Lock", true)));
					UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].isNew = CommonUtil.GetDataBool("Season"+i+"Level"+j+"New", true);
					for (int k = 0; k < 2; k++) {
						UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].tasks[k] = new TaskDatas();
						UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].tasks[k].isFinished = CommonUtil.GetDataBool("Season"+i+"Level"+j+"Task"+k, false);
						if(UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].tasks[k].isFinished) {
							UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].starCount++;
						}
					}
					UserAllInfo.allInfo.seasonDatas[i].starCount += UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].starCount;
				}
				UserAllInfo.allInfo.allStarCount += UserAllInfo.allInfo.seasonDatas[i].starCount;
			}
			UserAllInfo.allInfo.seasonShowIndex = CommonUtil.GetDataInt("SeasonShowIndex", 0);
		}

		/// <summary>
		/// Each of the 10 missions defaults to level 0, count 0 and the state whose value is 0.
		/// </summary>
		public static void LoadLocalMissionData(){
			
			for (int i = 0; i < 10; i++) {
				UserAllInfo.allInfo.missionDatas[i] = new MissionDatas();
				UserAllInfo.allInfo.missionDatas[i].missionLevel = CommonUtil.GetDataInt("Mission"+i+"Level", 0);
				UserAllInfo.allInfo.missionDatas[i].exeCount = CommonUtil.GetDataInt("Mission"+i+"Count", 0);
				UserAllInfo.allInfo.missionDatas[i].state = (MissionState)CommonUtil.GetDataInt("Mission"+i+"State", 0);
			}
		}

		/// <summary>
		/// First-run and guide flags default to true, so a fresh install takes the GetAllInfo path
		/// at login.
		/// </summary>
		public static void LoadLocalSettingData() {
			//是否初次进入游戏
			UserAllInfo.allInfo.settingDatas.isFirstIntoGame = CommonUtil.GetDataBool("isFirstIntoGame", true);
			//是否显示界面内新手引导
			UserAllInfo.allInfo.settingDatas.isNeedMenuGuide = CommonUtil.GetDataBool("isNeedMenuGuide", true);
			//是否显示油箱及其他升级时的新手引导
			UserAllInfo.allInfo.settingDatas.isNeedUpdateGuide = CommonUtil.GetDataBool("isNeedUpdateGuide", true);

			UserAllInfo.allInfo.settingDatas.hasGetGuideReward = CommonUtil.GetDataBool("hasGetGuideReward", false);
			UserAllInfo.allInfo.settingDatas.hasRechargeDiamond = CommonUtil.GetDataBool("hasRechargeDiamond", false);
			UserAllInfo.allInfo.settingDatas.hasBuyFirstSpree = CommonUtil.GetDataBool("hasBuyFirstSpree", false);
			UserAllInfo.allInfo.settingDatas.isUpdateTipsee = CommonUtil.GetDataBool("isUpdateTipSee", true);
			UserAllInfo.allInfo.settingDatas.isFirstTimeStart = CommonUtil.GetDataBool("isFirstTimeStart", true);
		}

		/// <summary>
		/// Mirrors LoadLocalStoreData except for the lottery and identity fields' order; exe goes
		/// back under Player_Level.
		/// </summary>
		public static void SetLocalStoreData() {
			CommonUtil.SetDataString("NickName", UserAllInfo.allInfo.nickname, true);

			CommonUtil.SetDataInt("LoginYear", UserAllInfo.allInfo.getrwdyear, true);
			CommonUtil.SetDataInt("LoginWeekOfYear", UserAllInfo.allInfo.getrwdweek, true);
			CommonUtil.SetDataInt("LoginDayOfWeek", UserAllInfo.allInfo.getrwdday, true);

			CommonUtil.SetDataInt("LoginCount", UserAllInfo.allInfo.loginCount, true);

			CommonUtil.SetDataInt("GoldCount", UserAllInfo.allInfo.gold, true);
			CommonUtil.SetDataInt("DiamondCount", UserAllInfo.allInfo.diamond, true);

			CommonUtil.SetDataInt("IconID", UserAllInfo.allInfo.iconID, true);
			CommonUtil.SetDataFloat("Player_Level", UserAllInfo.allInfo.exe);

			CommonUtil.SetDataLong("LastGoldLotteryTime", UserAllInfo.allInfo.lastGoldLotteryTime, true);
			CommonUtil.SetDataLong("LastDiamondLotteryTime", UserAllInfo.allInfo.lastDiamondLotteryTime, true);
		}

		public static void SetLocalPropData() {
			for (int i = 0; i < 8; i++) {
				CommonUtil.SetDataInt("Prop"+i+"Count", UserAllInfo.allInfo.propDatas[i].propCount, true);
				CommonUtil.SetDataBool("Prop"+i+"Free", UserAllInfo.allInfo.propDatas[i].isFree);
			}
		}

		public static void SetLocalWeaponData() {
			for (int i = 0; i < 4; i++) {
				CommonUtil.SetDataInt("Weapon"+i+"Count", UserAllInfo.allInfo.weaponDatas[i].weaponCount, true);
				// Weapon 0 is always stored as forever, matching the load rule.
				CommonUtil.SetDataBool("Weapon"+i+"Forever", (i == 0 ? true : UserAllInfo.allInfo.weaponDatas[i].isForever));
			}
		}

		public static void SetLocalMotorData() {
			for (int i = 0; i < 15; i++) {
				// Motor 0 is always stored unlocked; hire data is written for every motor even
				// though only locked ones read it back.
				CommonUtil.SetDataBool("Motor"+i+"Lock", (i == 0 ? false : UserAllInfo.allInfo.motorDatas[i].isLock));
				CommonUtil.SetDataInt("Motor"+i+"HiredTimes", UserAllInfo.allInfo.motorDatas[i].hiredTimes, true);
				CommonUtil.SetDataBool("Motor"+i+"Hired", UserAllInfo.allInfo.motorDatas[i].isHired);
				for (int j = 0; j < 4; j++) {
					CommonUtil.SetDataInt("Motor"+i+"Unit"+j, UserAllInfo.allInfo.motorDatas[i].motorUnits[j].unitGrade, true);
				}
			}
			CommonUtil.SetDataInt("MotorShowIndex", UserAllInfo.allInfo.motorShowIndex, true);
		}

		public static void SetLocalLevelData() {
			for (int i = 0; i < 10; i++) {
				CommonUtil.SetDataBool("Season"+i+"Lock", (i == 0 ? false : UserAllInfo.allInfo.seasonDatas[i].isLock));
				for (int j = 0; j < 6; j++) {
					CommonUtil.SetDataFloat("Season"+i+"Level"+j+"RecordTime", UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].recordTime);
					CommonUtil.SetDataInt("Season"+i+"Level"+j+"Rank", UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].playerRank, true);
					// Stores the same lock rule the load applies: locked season forces locked
					// levels, level 0 of an open season stays unlocked.
					CommonUtil.SetDataBool("Season"+i+"Level"+j+"Lock", (UserAllInfo.allInfo.seasonDatas[i].isLock ? true : (j == 0 ? false : UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].isLock)));
					CommonUtil.SetDataBool("Season"+i+"Level"+j+"New", UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].isNew);
					for (int k = 0; k < 2; k++) {
						CommonUtil.SetDataBool("Season"+i+"Level"+j+"Task"+k, UserAllInfo.allInfo.seasonDatas[i].levelDatas[j].tasks[k].isFinished);
					}
				}
			}
			CommonUtil.SetDataInt("SeasonShowIndex", UserAllInfo.allInfo.seasonShowIndex, true);
		}

		public static void SetLocalMissionData() {
			for (int i = 0; i < 10; i++) {
				CommonUtil.SetDataInt("Mission"+i+"Level", UserAllInfo.allInfo.missionDatas[i].missionLevel, true);
				CommonUtil.SetDataInt("Mission" + i+"Count", UserAllInfo.allInfo.missionDatas[i].exeCount, true);
				CommonUtil.SetDataInt("Mission"+i+"State", (int)UserAllInfo.allInfo.missionDatas[i].state, true);
			}
		}

		public static void SetLocalSettingData() {
			CommonUtil.SetDataBool("isFirstIntoGame", UserAllInfo.allInfo.settingDatas.isFirstIntoGame);
			CommonUtil.SetDataBool("isNeedMenuGuide", UserAllInfo.allInfo.settingDatas.isNeedMenuGuide);
			CommonUtil.SetDataBool("isNeedUpdateGuide", UserAllInfo.allInfo.settingDatas.isNeedUpdateGuide);
			CommonUtil.SetDataBool("hasGetGuideReward", UserAllInfo.allInfo.settingDatas.hasGetGuideReward);
			CommonUtil.SetDataBool("hasBuyFirstSpree", UserAllInfo.allInfo.settingDatas.hasBuyFirstSpree);
			CommonUtil.SetDataBool("hasRechargeDiamond", UserAllInfo.allInfo.settingDatas.hasRechargeDiamond);
			CommonUtil.SetDataBool("isUpdateTipSee", UserAllInfo.allInfo.settingDatas.isUpdateTipsee);
			CommonUtil.SetDataBool("isFirstTimeStart", UserAllInfo.allInfo.settingDatas.isFirstTimeStart);
		}

		/// <summary>
		/// Saves the seven mission progress counters from allInfo.missionCount.
		/// </summary>
		public static void SetLocalMissionCount() {
			CommonUtil.SetDataInt("PassLevelCount", UserAllInfo.allInfo.missionCount.passLevelCount, true);
			CommonUtil.SetDataInt("UpdateMotorCount", UserAllInfo.allInfo.missionCount.updateMotorCount, true);
			CommonUtil.SetDataInt("CoinGetCount", UserAllInfo.allInfo.missionCount.coinGetCount, true);
			CommonUtil.SetDataInt("RollerCount", UserAllInfo.allInfo.missionCount.rollerCount, true);
			CommonUtil.SetDataInt("SpiralCount", UserAllInfo.allInfo.missionCount.spiralCount, true);
			CommonUtil.SetDataInt("KnockedCount", UserAllInfo.allInfo.missionCount.knockedCount, true);
			CommonUtil.SetDataInt("BuyPropCount", UserAllInfo.allInfo.missionCount.buyPropCount, true);
		}
	}

}
