using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// What the game's scene would hold, built in code: the objects the scripts reach through their
/// instance fields, the menu root with its menus, the dialog root with its dialogs and the account
/// screen. An inspector field left unwired gets a child object (named after the field) holding
/// what the field asks for; scene/*.json hold the inspector values.
/// </summary>
public static class Scene
{
    // "parent: Type Type" puts each type on an object named after it under parent;
    // "path = Type" puts the type on the object at path.
    static readonly string[] Places =
    {
        "Game: ClientLogin LogoController WebManager NetComm FunctionSwitchController NoticeController CompetitionController EventController DynamicSpreeController DynamicDiamondController DynamicPropController MuiltyplayerController PlayExeMessage GuideExeMessage MotorCameraController CompetitionSummaryController GarageManager PropSelectedInfo LotteryButton ShowCompetitionListButton GuideLevel",
        "Account = AccountLoginController",
        "Account/loginDialog = LoginDialogController",
        "Account/registDialog = RegistDialogController",
        "Account/forgetPasswordDialog = ForgetPasswordDialogController",
        "Account/registSuccessDialog = RegistSuccessDialog",
        "MenuRoot = MenuRootController",
        "MenuRoot/MAIN/EventCenterButton = EventCenterButton",
        "MenuRoot/MAIN: MotorShowController MotorIndexPoints MainBoard FirstSpreeButton LogoutButton AboutInfo BuyGoldButton BuyDiamondButton GenerateDynamicSpreeItem HiredTimes",
        "MenuRoot/GARAGE: StartBoard BuyMotorButton BuyGoldGiveMotorButton MotorLockTag AllUpdateMotorButton",
        "MenuRoot/LOTTERY: LotteryController LotteryBoardController LotteryTipButton",
        "MenuRoot/LEVEL: SeasonShowController",
        "MenuRoot/LEVEL_INFO: CurrentLevelInfo CurrentLevelTaskInfo",
        "MenuRoot/MISSION: AllMissionsController",
        "MenuRoot/COMPETITIONDETAILS: ExchangeCompetitionRewardButton",
        "MenuRoot/MUITYPLAY_RECORD: MuityplayRecordBoardController",
        "MenuRoot/PLAY: BrakeButton CameraButton ChangeButton AutoAttackToggleButton EffectToggleButton ButtonModeButton RaceInfoShow",
        "MenuRoot/PAUSE: BackButton BackMainButton",
        "MenuRoot/END = OverResultInfo",
        "MenuRoot/END_COMP = EndCompInfo",
        "DialogRoot = DialogRootController",
        "DialogRoot/DiamondDeficiency = DiamondDeficiencyDialog",
        "DialogRoot/PropDeficiency = DynamicPropDialog",
        "DialogRoot/MissileBuy = MissileBuyDialog",
        "DialogRoot/FunctionTip = FunctionTipDialog",
        "DialogRoot/LotteryAwardShowDialog = LotteryAwardShowController",
        "DialogRoot/LotteryGetMotorDialog = LotteryGetMotorDialog",
        "DialogRoot/ExchangeReward = ExchangeRewardDialog",
        "DialogRoot/ExchangeCompetitionReward = ExchangeInputOKButton",
        "DialogRoot/NoticeInfo = CloseNoticeInfoButton",
        "DialogRoot/EventCenter = EventCenterDialog",
        "DialogRoot/DynamicSpree = DynamicSpreeDialog",
        "DialogRoot/DynamicFreeSpree = DynamicFreeSpreeDialog",
        "DialogRoot/SpreeSuccess = DynamicSpreeShowTypeCtr",
    };

    // Resources.Load path = the script its prefab carries.
    static readonly string[] Prefabs =
    {
        "FinishedRewardItem = FinishedRewardItem", "EventTitle = EventTitle", "EventContentItem = EventContentItemShow",
        "MultiplayRewardItem = MultiplayRewardItem", "LotteryAwardData = LotteryAwardDataController",
        "Race = MyRaceManager", "Missile = MissleParent",
    };

    public static readonly Dictionary<Type, Component> placed = new Dictionary<Type, Component>();
    // "Resources/<path>" entries of scene/*.json: the inspector values of a Resources.Load prefab.
    static readonly Dictionary<string, JObject> prefabValues = new Dictionary<string, JObject>();
    static Assembly game = typeof(GameData).Assembly;

    /// <summary>Builds the scene as a scene load would: wired first, then woken.</summary>
    public static void Build()
    {
        Engine.Reset();
        Application.levelLoader = Race.Load;
        placed.Clear();
        foreach (string line in Places)
        {
            bool each = line.Contains(':');
            string[] parts = line.Split(each ? ':' : '=');
            foreach (string name in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                GameObject go = Path(parts[0].Trim() + (each ? "/" + name : ""));
                placed[Find(name)] = go.AddComponent(Find(name));
            }
        }
        foreach (Component c in placed.Values.ToList())
        {
            Wire(c, c.gameObject, 0);
        }
        ApplyInspectorValues();
        foreach (string line in Prefabs)
        {
            string[] parts = line.Split(" = ");
            Resources.Register(parts[0], () => Prefab(parts[0], Find(parts[1])));
        }
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Transform child in root.transform)
            {
                if (Enum.TryParse<MenuType>(child.name, out _) || Enum.TryParse<DialogType>(child.name, out _))
                {
                    child.gameObject.SetActive(false);
                }
            }
            root.SetActive(true);
        }
    }

    static Type Find(string name)
    {
        return game.GetType(name) ?? game.GetType("UI." + name) ?? game.GetType("Client." + name);
    }

    static GameObject Prefab(string name, Type script)
    {
        GameObject go = new GameObject(name);
        Component c = go.AddComponent(script);
        Wire(c, go, 0);
        JObject values;
        if (prefabValues.TryGetValue(name, out values))
        {
            Populate(c, (JObject)values[script.Name].DeepClone());
        }
        return go;
    }

    static GameObject Path(string path)
    {
        string[] names = path.Split('/');
        GameObject go = Engine.Roots.FirstOrDefault(r => r.name == names[0]);
        if (go == null)
        {
            go = new GameObject(names[0]);
            go.SetActive(false);
        }
        foreach (string name in names.Skip(1))
        {
            go = Child(go, name);
        }
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        Transform t = parent.transform.Find(name);
        if (t != null)
        {
            return t.gameObject;
        }
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Fills the public fields a scene would have filled: references to the placed scripts, a
    /// child object for every other object or component, empty arrays, lists and strings, and a
    /// new value for each serializable class.
    /// </summary>
    public static void Wire(object owner, GameObject host, int depth)
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (f.IsInitOnly || f.IsNotSerialized || f.DeclaringType.Assembly != game || f.GetValue(owner) != null)
            {
                continue;
            }
            if (t == typeof(GameObject))
            {
                f.SetValue(owner, Child(host, f.Name));
            }
            else if (typeof(Component).IsAssignableFrom(t))
            {
                Component c;
                if (placed.TryGetValue(t, out c) && c != null)
                {
                    f.SetValue(owner, c);
                    continue;
                }
                GameObject go = Child(host, f.Name);
                c = t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? (t.IsAbstract ? null : go.AddComponent(t));
                f.SetValue(owner, c);
                if (c != null && t.Assembly == game && depth < 2)
                {
                    Wire(c, go, depth + 1);
                }
            }
            else if (t.IsArray)
            {
                f.SetValue(owner, Array.CreateInstance(t.GetElementType(), 0));
            }
            else if (t == typeof(string))
            {
                f.SetValue(owner, "");
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                f.SetValue(owner, Activator.CreateInstance(t));
            }
            else if (t.IsClass && t.IsSerializable && t.Assembly == game && t.GetConstructor(Type.EmptyTypes) != null && depth < 3)
            {
                object value = Activator.CreateInstance(t);
                f.SetValue(owner, value);
                Wire(value, host, depth + 1);
            }
        }
    }

    /// <summary>
    /// scene/*.json: { "object path": { "Script": { "field": value, ... } } }, the values an
    /// inspector would hold ("active": false for an object the scene holds hidden); a missing
    /// object or script is added.
    /// </summary>
    static void ApplyInspectorValues()
    {
        foreach (string file in Directory.GetFiles(System.IO.Path.Combine(AppContext.BaseDirectory, "scene"), "*.json"))
        {
            foreach (JProperty obj in JObject.Parse(File.ReadAllText(file)).Properties())
            {
                if (obj.Name.StartsWith("Resources/"))
                {
                    prefabValues[obj.Name.Substring(10)] = (JObject)obj.Value;
                    continue;
                }
                GameObject go = Path(obj.Name);
                foreach (JProperty script in ((JObject)obj.Value).Properties())
                {
                    if (script.Name == "active")
                    {
                        go.SetActive((bool)script.Value);
                        continue;
                    }
                    Type type = Find(script.Name) ?? typeof(UILabel).Assembly.GetType(script.Name);
                    Component c = go.GetComponent(type);
                    if (c == null)
                    {
                        Wire(c = go.AddComponent(type), go, 0);
                    }
                    Populate(c, (JObject)script.Value);
                }
            }
        }
    }

    /// <summary>
    /// Sets the fields given; an array of scripts is given as a list of objects, each becoming a
    /// child object (named by its "name") holding that script; one object or script is given by
    /// its object's full path; a property (a Transform's localPosition) is set whole.
    /// </summary>
    static void Populate(Component c, JObject values)
    {
        foreach (JProperty p in values.Properties().ToList())
        {
            FieldInfo f = c.GetType().GetField(p.Name);
            Type element = f == null ? null : f.FieldType.GetElementType();
            if (f == null)
            {
                PropertyInfo property = c.GetType().GetProperty(p.Name);
                property.SetValue(c, p.Value.ToObject(property.PropertyType));
                p.Remove();
            }
            else if (element != null && typeof(Component).IsAssignableFrom(element))
            {
                JArray items = (JArray)p.Value;
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    GameObject go = ((string)items[i]["name"] ?? p.Name + i).Split('/').Aggregate(c.gameObject, Child);
                    Component item = go.AddComponent(element);
                    Wire(item, go, 0);
                    ((JObject)items[i]).Remove("name");
                    Populate(item, (JObject)items[i]);
                    array.SetValue(item, i);
                }
                f.SetValue(c, array);
                p.Remove();
            }
            else if (element == typeof(GameObject))
            {
                f.SetValue(c, p.Value.Select(name => Path(Scene.PathOf(c.transform) + "/" + name)).ToArray());
                p.Remove();
            }
            else if (element != null && element.GetFields().Any(x => typeof(Component).IsAssignableFrom(x.FieldType)))
            {
                // Items of a class holding widgets: each item's widgets sit on a child named by its "name".
                Array array = Array.CreateInstance(element, p.Value.Count());
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Activator.CreateInstance(element), i);
                    Wire(array.GetValue(i), Child(c.gameObject, (string)p.Value[i]["name"] ?? p.Name + i), 1);
                }
                f.SetValue(c, array);
                p.Remove();
            }
            else if (p.Value.Type == JTokenType.String && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
            {
                GameObject go = Path((string)p.Value);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? go : go.GetComponent(f.FieldType));
                p.Remove();
            }
        }
        if (values.Count > 0)
        {
            JsonConvert.PopulateObject(values.ToString(), c);
        }
    }

    /// <summary>The object at a path of names joined with '/', active or not.</summary>
    public static GameObject FindPath(string path)
    {
        string[] names = path.Split('/');
        GameObject root = Engine.Roots.FirstOrDefault(r => r.name == names[0]);
        if (root == null || names.Length == 1)
        {
            return root;
        }
        Transform t = root.transform.Find(string.Join("/", names.Skip(1)));
        return t == null ? null : t.gameObject;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
