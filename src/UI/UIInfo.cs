/*
 * Helpers the UI screens share. They check email and blank text, convert between DateTime and Unix
 * seconds, and map experience to level through a triangular table. They also turn ranks, icon ids,
 * level types, tasks and lottery awards into sprite names and Chinese display text. The level
 * helpers all go through GetMinExpByLevel, so changing ExpStep moves GetGapExpByLevel and
 * GetUserLevelByExe together. Text lookups fall back to the enum's name or to an empty string when
 * a value has no case.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Texts, sprite names, times and the player's level table shared by the screens.
    /// Times are Unix seconds.
    /// </summary>
    public static class UIInfo
    {
        // Experience needed to go from level n to n + 1 is ExpStep * n; level 1 starts at 0.
        const float ExpStep = 100f;

        public static bool CheckEmail(string email)
        {
            return Regex.IsMatch(email.Trim(), @"^[\w\.\-]+@[\w\-]+(\.[\w\-]+)+$");
        }

        public static bool IsStringEmpty(string text)
        {
            // Whitespace-only text such as "  " counts as empty, as does null.
            return string.IsNullOrEmpty(text) || text.Trim().Length == 0;
        }

        public static long ConvertDateTimeLong(DateTime time)
        {
            // The DateTimeOffset constructor treats a Local or Unspecified DateTime as local time
            // and a Utc one as offset zero, so the same clock reading gives different seconds
            // depending on its Kind.
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        public static DateTime GetTime(long timeStamp)
        {
            // The result is converted to the device's time zone, so it round-trips with
            // ConvertDateTimeLong for local times.
            return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
        }

        public static DateTime GetTime(string timeStamp)
        {
            // long.Parse throws on null, on non-numeric text and on values beyond long's range.
            return GetTime(long.Parse(timeStamp));
        }

        public static float GetMinExpByLevel(int level)
        {
            // The sum is 100 × (1 + 2 + … + (level − 1)). Level 1 needs 0, level 2 needs 100,
            // level 3 needs 300 and level 4 needs 600. Level 0 also gives 0.
            return ExpStep * level * (level - 1) / 2f;
        }

        public static float GetGapExpByLevel(int fromLevel, int toLevel)
        {
            // For example, from 2 to 4 gives 600 − 100 = 500. The result is negative when toLevel
            // is below fromLevel.
            return GetMinExpByLevel(toLevel) - GetMinExpByLevel(fromLevel);
        }

        public static int GetUserLevelByExe(float exe)
        {
            // This is a linear climb from level 1. For exe 350: level 2 needs 100 ≤ 350 and level
            // 3 needs 300 ≤ 350, but level 4 needs 600 > 350, so the result is 3. Negative or NaN
            // exe stays at 1, and nothing caps the level.
            int level = 1;
            while (GetMinExpByLevel(level + 1) <= exe)
            {
                level++;
            }
            return level;
        }

        public static float GetExpByRank(int rank)
        {
            // Ranks 1 to 3 give 50, 35 and 25. Every other rank, including 0 and negatives, gives
            // 10.
            switch (rank)
            {
                case 1: return 50f;
                case 2: return 35f;
                case 3: return 25f;
                default: return 10f;
            }
        }

        public static string GetHeadIconName(int iconId)
        {
            // The name is built by appending the number; nothing checks that such a sprite exists.
            // The same holds for the other sprite-name helpers below.
            return "Icon_Head_" + iconId;
        }

        public static string GetRankSpriteName(int rank)
        {
            return "Icon_Rank_" + rank;
        }

        public static string GetMotorIconName(int motorIndex)
        {
            return "Icon_Motor_" + motorIndex;
        }

        public static void SetMotorGradeIcon(UISprite sprite, int grade)
        {
            // Unlike the other helpers, this one assigns the name to the given sprite instead of
            // returning it; a null sprite throws.
            sprite.spriteName = "Icon_Grade_" + grade;
        }

        public static string GetLevelTypeName(LevelType type)
        {
            switch (type)
            {
                case LevelType.Classic:
                case LevelType.CompetitionClassic:
                case LevelType.MultiplayerClassic:
                    return "经典赛";
                case LevelType.Knockout:
                case LevelType.MultiplayerKnockout:
                    return "淘汰赛";
                case LevelType.Fence:
                case LevelType.CompetitionFence:
                    return "障碍赛";
                case LevelType.Guide:
                    return "新手教学";
            }
            // A type with no case returns its enum member name as the label.
            return type.ToString();
        }

        public static string GetLevelGoalDesc(LevelType type)
        {
            switch (type)
            {
                case LevelType.Knockout:
                case LevelType.MultiplayerKnockout:
                    return "每圈最后一名被淘汰，坚持到最后！";
                case LevelType.Fence:
                case LevelType.CompetitionFence:
                    return "避开障碍，尽快到达终点！";
                case LevelType.Guide:
                    return "跟随提示，学会驾驶！";
            }
            // Types not listed above, including all the classic types, share this default goal
            // text.
            return "进入前三名即可过关！";
        }

        public static string GetTaskInfo(LevelTask task)
        {
            // exeCount means a different thing per task type: a count for most types, a motor id
            // for UseMotor, a value formatted by CommonUtil.GetFormatTime for LimitTime, and an
            // index into WeaponNames for UseWeapon, where an index outside 0 to 3 throws
            // IndexOutOfRangeException.
            switch (task.type)
            {
                case TaskType.NoDamage:
                    return "受到伤害不超过" + task.exeCount + "次";
                case TaskType.Spiral:
                    return "完成螺旋" + task.exeCount + "次";
                case TaskType.Roller:
                    return "完成翻滚" + task.exeCount + "次";
                case TaskType.Knocked:
                    return "击倒对手" + task.exeCount + "次";
                case TaskType.GetCoin:
                    return "收集金币" + task.exeCount + "个";
                case TaskType.UseMotor:
                    return "使用" + CommonUtil.GetMotorNameByMotorId(task.exeCount) + "完成比赛";
                case TaskType.LimitTime:
                    return "在" + CommonUtil.GetFormatTime(task.exeCount) + "内完成比赛";
                case TaskType.UseWeapon:
                    return "使用" + WeaponNames[task.exeCount] + "完成比赛";
            }
            return string.Empty;
        }

        /// <summary>
        /// The order matches WeaponType (Boots, Bat, Chain, Cactus). Entries 1 to 3 are the same
        /// labels GetPropWeaponLabelByLotteryType gives Weapon_Bat, Weapon_Chain and Weapon_Cactus.
        /// </summary>
        static readonly string[] WeaponNames = { "靴子", "棒球棍", "链条", "仙人掌" };

        public static string GetPropWeaponSpriteNameByLotteryType(LotteryAwardType type)
        {
            switch (type)
            {
                case LotteryAwardType.Coin: return "Icon_UI_Gold";
                case LotteryAwardType.Diamond: return "Icon_UI_Gem";
                case LotteryAwardType.Missile: return "Icon_Prop_Missile";
                case LotteryAwardType.StartSprint: return "Icon_Prop_StartSprint";
                case LotteryAwardType.Reserve_Doubled: return "Icon_Prop_Reserve_Doubled";
                case LotteryAwardType.Shield: return "Icon_Prop_Shield";
                case LotteryAwardType.RevivalSprint: return "Icon_Prop_RevivalSprint";
                case LotteryAwardType.Performance: return "Icon_Prop_Performance";
                case LotteryAwardType.AddNitrogen: return "Icon_Prop_Nitrogen";
                case LotteryAwardType.Weapon_Cactus: return "Icon_Weapon_Cactus_Small";
                case LotteryAwardType.Weapon_Chain: return "Icon_Weapon_Chain_Small";
                case LotteryAwardType.Weapon_Bat: return "Icon_Weapon_Bat_Small";
            }
            // Award types without a case get an empty sprite name.
            return string.Empty;
        }

        public static string GetPropWeaponLabelByLotteryType(LotteryAwardType type)
        {
            switch (type)
            {
                case LotteryAwardType.Coin: return "金币";
                case LotteryAwardType.Diamond: return "钻石";
                case LotteryAwardType.Missile: return "导弹道具";
                case LotteryAwardType.StartSprint: return "开局冲刺";
                case LotteryAwardType.Reserve_Doubled: return "氮气翻倍";
                case LotteryAwardType.Shield: return "抵御伤害";
                case LotteryAwardType.RevivalSprint: return "重置加速";
                case LotteryAwardType.Performance: return "提升属性";
                case LotteryAwardType.AddNitrogen: return "氮气瓶";
                case LotteryAwardType.Weapon_Cactus: return "仙人掌";
                case LotteryAwardType.Weapon_Chain: return "链条";
                case LotteryAwardType.Weapon_Bat: return "棒球棍";
            }
            return string.Empty;
        }

        public static void ShowSeverInfo()
        {
            // Json.NET's default settings serialize every public field of the shared profile,
            // including nested dictionaries.
            Debug.Log("UserAllInfo: " + JsonConvert.SerializeObject(UserAllInfo.allInfo));
        }
    }
}
