// Stand-in for the game's server: answers what WebManager sends for a WebItem (M module, A action,
// P parameters; U the player's user name) on http://127.0.0.1:PORT/ with the JSON the game parses
// ({"Code":..., "result":...}). Accounts, profiles (with the totals the reward calls carry), lottery
// times, event progress, competition results and used exchange codes live in memory; notices,
// competitions, events, sprees, exchange codes and switch values come from data.json beside the program.
// Start: dotnet run --project stubs/GameServer -- --port 5005
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 5005;
JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();

var accounts = new Dictionary<string, (string password, string username)>();
var codes = new Dictionary<string, (string code, DateTime until)>();
var profiles = new Dictionary<string, JsonObject>();
var lottery = new Dictionary<string, long[]>();
var eventStates = new Dictionary<string, JsonObject>();
var compResults = new Dictionary<int, Dictionary<string, float>>();
var usedCodes = new HashSet<string>();
var random = new Random();

// Short keys of the profile patch (SCHelper and its A* classes) and the profile's own names.
var names = new Dictionary<string, string>();
foreach (string pair in ("a0 gold,a1 diamond,a2 allStarCount,a3 loginCount,a4 getrwdyear,a5 getrwdweek,a6 getrwdday,"
    + "a7 propDatas,a8 propCount,a9 isFree,a10 weaponDatas,a11 weaponCount,a12 isForever,a13 motorDatas,a14 isLock,"
    + "a15 isHired,a16 isHandsel,a17 hiredTimes,a18 motorUnits,a19 unitGrade,a20 seasonDatas,a21 starCount,"
    + "a22 levelDatas,a23 playerRank,a24 recordTime,a25 isNew,a26 tasks,a27 isFinished,a28 missionDatas,"
    + "a29 missionLevel,a30 exeCount,a31 state,a32 settingDatas,a33 isFirstIntoGame,a34 isNeedMenuGuide,"
    + "a35 isNeedUpdateGuide,a36 hasGetGuideReward,a37 hasRechargeDiamond,a38 hasBuyFirstSpree,a39 isUpdateTipsee,"
    + "a40 iconID,a41 exe,a42 isFirstTimeStart,a43 missionCount,a44 passLevelCount,a45 updateMotorCount,a46 coinGetCount,"
    + "a47 rollerCount,a48 spiralCount,a49 knockedCount,a50 buyPropCount").Split(','))
{
    names[pair.Split(' ')[0]] = pair.Split(' ')[1];
}

var listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("Game server listening on http://127.0.0.1:" + port + "/");
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
    if (body.StartsWith("data="))
        body = WebUtility.UrlDecode(body.Substring(5));
    JsonObject answer;
    try
    {
        JsonObject request = JsonNode.Parse(body).AsObject();
        answer = Handle((string)request["A"], request["P"]?.AsArray() ?? new JsonArray(), (string)request["U"] ?? "");
        Console.WriteLine(request["M"] + "/" + request["A"] + " -> " + answer["Code"]);
    }
    catch (Exception e)
    {
        answer = Answer(10001, e.Message);
    }
    byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
    context.Response.ContentType = "application/json; charset=utf-8";
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}

JsonObject Answer(int code, JsonNode result = null)
{
    return new JsonObject { ["Code"] = code, ["result"] = result };
}

JsonNode Data(string key)
{
    return data[key]?.DeepClone();
}

long Now()
{
    return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}

JsonObject Profile(string user)
{
    if (!profiles.TryGetValue(user, out JsonObject profile))
        profiles[user] = profile = new JsonObject { ["username"] = user, ["gold"] = 500, ["diamond"] = 20 }; // the game's own new-player defaults
    return profile;
}

JsonObject EventState(string user, string eventId)
{
    if (!eventStates.TryGetValue(user, out JsonObject states))
        eventStates[user] = states = new JsonObject();
    if (states[eventId] is not JsonObject state)
        states[eventId] = state = new JsonObject { ["reward"] = new JsonObject(), ["state"] = new JsonObject() };
    return state;
}

void Apply(JsonObject target, JsonObject patch)
{
    foreach (var item in patch.ToList())
    {
        string name = names.GetValueOrDefault(item.Key, item.Key);
        if (item.Value is JsonObject inner)
        {
            if (target[name] is not JsonObject child)
                target[name] = child = new JsonObject();
            Apply(child, inner);
        }
        else
        {
            target[name] = item.Value?.DeepClone();
        }
    }
}

// A reward call's totals (g gold, d diamonds, e experience, m a bike unlocked, wN weapons, pN props)
// kept in the profile as PostAllInfo's patch would keep them.
void KeepTotals(string user, JsonObject totals)
{
    foreach (var item in totals)
    {
        string key = item.Key, index = key.Substring(1);
        bool indexed = key.Length == 2 && char.IsDigit(key[1]);
        JsonObject patch = key == "g" ? new JsonObject { ["a0"] = item.Value.DeepClone() }
            : key == "d" ? new JsonObject { ["a1"] = item.Value.DeepClone() }
            : key == "e" ? new JsonObject { ["a41"] = item.Value.DeepClone() }
            : key == "m" ? new JsonObject { ["a13"] = new JsonObject { [item.Value.ToString()] = new JsonObject { ["a14"] = false, ["a15"] = false } } }
            : indexed && key[0] == 'w' ? new JsonObject { ["a10"] = new JsonObject { [index] = new JsonObject { ["a11"] = item.Value.DeepClone() } } }
            : indexed && key[0] == 'p' ? new JsonObject { ["a7"] = new JsonObject { [index] = new JsonObject { ["a8"] = item.Value.DeepClone() } } }
            : null;
        if (patch != null)
            Apply(Profile(user), patch);
    }
}

string NewUser()
{
    string user;
    do user = "player" + random.Next(100000, 1000000); while (profiles.ContainsKey(user));
    Profile(user);
    return user;
}

bool Blocked(string name)
{
    return data["blocked"].AsArray().Any(b => (string)b == name);
}

JsonObject Handle(string action, JsonArray p, string user)
{
    switch (action)
    {
        case "RegistAccount":
        {
            string account = (string)p[0];
            if (accounts.ContainsKey(account))
                return Answer(10003);
            // A player who played before registering keeps the profile under the same user name.
            string username = (string)p[2];
            if (string.IsNullOrEmpty(username) || accounts.Values.Any(a => a.username == username))
                username = NewUser();
            accounts[account] = ((string)p[1], username);
            return Answer(10000, username);
        }
        case "LoginAccount":
        {
            string account = (string)p[0];
            if (Blocked(account))
                return Answer(10019);
            if (!accounts.TryGetValue(account, out var known))
                return Answer(10010);
            if (known.password != (string)p[1])
                return Answer(10011);
            return Answer(10003, known.username);
        }
        case "QuickLoginAccount":
        {
            string username = (string)p[0];
            if (Blocked(username ?? ""))
                return Answer(10019);
            if (string.IsNullOrEmpty(username) || !profiles.ContainsKey(username))
                username = NewUser();
            return Answer(10003, username);
        }
        case "GetVerificationCode":
        {
            string account = (string)p[0];
            if (Blocked(account))
                return Answer(10019);
            if (!accounts.ContainsKey(account))
                return Answer(10017);
            string code = random.Next(100000, 1000000).ToString();
            codes[account] = (code, DateTime.UtcNow.AddSeconds(60));
            Console.WriteLine("Verification code for " + account + ": " + code);
            return Answer(10000);
        }
        case "UpdatePassword":
        {
            string account = (string)p[0];
            if (Blocked(account))
                return Answer(10019);
            if (!accounts.TryGetValue(account, out var known))
                return Answer(10017);
            if (!codes.TryGetValue(account, out var sent) || sent.until < DateTime.UtcNow)
                return Answer(10016);
            if (sent.code != (string)p[2])
                return Answer(10013);
            codes.Remove(account);
            accounts[account] = ((string)p[1], known.username);
            return Answer(10000, known.username);
        }
        case "Login":
            return Answer(10003, Data("switches"));
        case "GetAllInfo":
        {
            JsonObject profile = (JsonObject)Profile(user).DeepClone();
            DateTime now = DateTime.Now;
            DayOfWeek day = now.DayOfWeek;
            profile["loginTime"] = Now().ToString();
            profile["loginYear"] = now.Year;
            profile["loginWeekOfYear"] = new GregorianCalendar().GetWeekOfYear(now, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            profile["loginDayOfWeek"] = day == DayOfWeek.Sunday ? 7 : (int)day;
            return Answer(10000, profile);
        }
        case "PostAllInfo":
            Apply(Profile(user), p[0].AsObject());
            return Answer(10000);
        case "GetServerInfoNew":
        {
            JsonObject states = eventStates.GetValueOrDefault(user);
            return Answer(10000, new JsonArray(Data("noticeId"), Data("notices"), Data("competitionId"), Data("competitions"),
                Data("sprees"), Data("spreeShow"), Data("eventId"), Data("events"), states?.DeepClone() ?? new JsonObject(),
                Data("ads"), Data("monthCard")));
        }
        case "GetPlaceNew":
            return Answer(10000, Data("spreeShow"));
        case "GetNewNoticeID":
            return Answer(10000, Data("noticeId"));
        case "GetNoticeInfo":
            return Answer(10000, Data("notices"));
        case "GetEventsID":
            return Answer(10000, Data("eventId"));
        case "GetEvents":
            return Answer(10000, Data("events"));
        case "GetEventsState":
            return Answer(10000, eventStates.GetValueOrDefault(user)?.DeepClone() ?? new JsonObject());
        case "PostEventsFinishInfo":
            foreach (var finished in p[0].AsObject())
            {
                foreach (var count in finished.Value.AsObject())
                    EventState(user, finished.Key)["state"][count.Key] = count.Value.DeepClone();
            }
            return Answer(10000);
        case "GetEventReward":
            KeepTotals(user, p[0].AsObject());
            EventState(user, p[0]["eID"].ToString())["reward"][p[0]["cID"].ToString()] = true;
            return Answer(10000);
        case "GetLastLotteryTime":
        {
            long[] times = lottery.GetValueOrDefault(user) ?? new long[2];
            return Answer(10000, new JsonArray(times[0], times[1]));
        }
        case "GetLotteryAward":
        {
            // Only the free lottery (cost 0) of gold or diamonds records its time.
            long now = Now();
            KeepTotals(user, p[0].AsObject());
            if ((int)p[2] == 0)
            {
                if (!lottery.ContainsKey(user))
                    lottery[user] = new long[2];
                lottery[user][(string)p[1] == "Gold" ? 0 : 1] = now;
            }
            return Answer(10000, now);
        }
        case "GetSpreeAward":
        case "MultiRaceEnd":
            KeepTotals(user, p[0].AsObject());
            return Answer(10000);
        case "PostCompetitionInfo":
        {
            int actId = (int)p[0];
            float time = (float)p[1];
            if (!compResults.TryGetValue(actId, out var results))
                compResults[actId] = results = new Dictionary<string, float>();
            results[user] = results.TryGetValue(user, out float best) ? Math.Min(best, time) : time;
            int ranking = 1 + results.Values.Count(t => t < results[user]);
            return Answer(10000, new JsonObject { ["ranking"] = ranking, ["recordTime"] = results[user] });
        }
        case "GetTelAndAddress":
            return Answer(10000, new JsonObject { ["nickname"] = Profile(user)["nickname"]?.DeepClone() ?? "", ["phone"] = "", ["address"] = "", ["qq"] = "" });
        case "PostExchangeCode":
        {
            string code = (string)p[0];
            JsonNode reward = data["exchangeCodes"][code];
            if (reward == null)
                return Answer(10012);
            if (!usedCodes.Add(code))
                return Answer(10018);
            return Answer(10000, reward.DeepClone());
        }
    }
    return Answer(10001, "unknown action " + action);
}
