using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes and prefabs the game's art would hold, which are not written: which objects each
/// scene holds, with their scripts and components, and which scripts a prefab carries beside the
/// one of its own name. The Player and the tests build scenes through these tables.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scene name -> its objects, one a line: "path: Script, Component" puts those on the object
    /// at path (root/child/...), "path: Type.member = value" sets a value the Inspector would hold
    /// ("= none": a reference the scene leaves empty for the code to fill; an asset member takes a
    /// Resources path, its placeholder named after the field; "GameObject.active = false": an
    /// object the scene holds hidden), "path:" is a plain
    /// named object. Reference fields left null get blank children from the stand-in; a line
    /// naming such a child (e.g. "SavePassword/UsernameTxt") adds what the code reads on it.
    /// Objects wake in table order once all exist: plain objects come first.
    /// </summary>
    public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
    {
        { "Login", new[]
            {
                "Sound: AudioSource",
                "ErrorTip: UILabel",
                // The account form of RegistCheck / RegistCheck_2 (found by name every frame).
                "InputUsernameTxt: UILabel",
                "Input_Password1: UIInput",
                "Input_Password2: UIInput",
                "PasswordTip1: UILabel",
                "PasswordTip2: UILabel",
                "ErrorTxt: UILabel",
                "ErrorHeadTxt: UILabel",
                "PlayernameTxt: UILabel",
                "ErrorID: UILabel",
                "GameCtrl: GameCtrl",
                "UI_Login: UI_Login",
                // The new-version panel waits hidden until CheckVersion hears of another version.
                "UI_Login/VersionUI: GameObject.active = false",
                "CheckVersion: CheckVersion",
                "SavePassword: SavePassword",
                "SavePassword/UsernameTxt: UILabel",
                "LoginEnter: LoginEnter",
                "ServerList: UI_ServerList",
                "ServerList/ServerListGrid: UIGrid",
                "ServerList/Grid: UIGrid",
                "RegistCheck: RegistCheck",
                "RegistCheck_2: RegistCheck_2",
            }
        },
        { "City", new[]
            {
                "Sound: AudioSource",
                "NewPlayerTeach:",
                "Camera_NewPlayer: UICamera",
                "Anchor_Center_NewPlayer: UIAnchor",
                "GameCtrl: GameCtrl",
                "UI_City: UI_City",
                "UI_City/HeadPhoto: UITexture",
                "UI_PlayerShow: UI_PlayerShow",
                "UI_PlayerShow/Effect: ParticleScaler",
                "UI_Message: UI_Message",
                "UI_Message: UI_Message.IsCity = true",
                "UI_Message: UI_Message.audioClip = Prefab/Sound/audioClip",
                "UI_Message/PopupList: UILabel",
                "UI_Message/PopupList: UILabel.text = 全部",
                "UI_Message/Scroll: UIPanel",
            }
        },
        { "Battle_PVP_1", Battle("Battle_PVP_1", "GameCtrl: GameCtrl.IsNewPlayerTeachInfo = true") },
        { "Battle_PVP_2", Battle("Battle_PVP_2") },
        { "Battle_PVP_3", Battle("Battle_PVP_3") },
    };

    /// <summary>A battle arena (all modes: PVE, PVP, online PVE, team): the spawn box, the controls,
    /// the battle screen, the hero, the pools and the arena's own script.</summary>
    static string[] Battle(string arena, params string[] values)
    {
        List<string> lines = new List<string>
        {
            "Sound: AudioSource",
            "Microphone: AudioSource",
            "LeftTop_Pos: Transform.position = -40, 0, 40",
            "RightBottom_Pos: Transform.position = 40, 0, -40",
            "Top_Pos: Transform.position = 0, 50, 0",
            "Boss_Pos:",
            "Obj_List:",
            "HUD:",
            "EasyTouch:",
            "Joystick: ETCJoystick",
            "Skill_Joystick: ETCJoystick",
            "SplitBtn:",
            "NewPlayerTeach:",
            "Camera_NewPlayer: UICamera",
            "Anchor_Center_NewPlayer: UIAnchor",
            "InitPool: InitPool",
            "Hero: ActorBase, HeroCtrl",
            "Hero: ActorBase.curUI_PlayerItem = none",
            "UI_Battle: UI_Battle",
            "UI_Battle/TimeNum: UILabel",
            "UI_Battle/PlayerGrid: UIGrid",
            "UI_Battle/SkillList0/Item1: DragDropItem, UI_ItemUse, UITexture",
            "UI_Battle/SkillList1/Item2: DragDropItem, UI_ItemUse, UITexture",
            "UI_Battle/SkillList2/Item3: DragDropItem, UI_ItemUse, UITexture",
            "UI_Battle/SkillList3/Item4: DragDropItem, UI_ItemUse, UITexture",
            "UI_Message: UI_Message",
            "UI_Message: UI_Message.audioClip = Prefab/Sound/audioClip",
            "UI_Message/PopupList: UILabel",
            "UI_Message/PopupList: UILabel.text = 全部",
            "UI_Message/Scroll: UIPanel",
            "GameCtrl: GameCtrl",
            arena + ": " + arena,
            arena + ": " + arena + ".Item = none",
        };
        lines.AddRange(values);
        return lines.ToArray();
    }

    static readonly string[] Machine = { "HeroTrigger", "Animation", "CapsuleCollider" };
    static readonly string[] Monster = { "ActorBase", "Lerp", "StateMachineInfo", "GameState_Monster", "CharacterController" };

    /// <summary>
    /// Prefab (last path part) -> the scripts (and engine components) it carries beside the one of its own name, where the
    /// code reaches them on the instance.
    /// </summary>
    public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
    {
        // GameCtrl.Start instantiates it in Login; it stays (DontDestroyOnLoad) and polls the TCP link.
        { "GameDestroy", new[] { "ThreadHelper" } },
        { "NPC_HeadBar", new[] { "UILabel" } },
        { "UI_Language_Chinese", new[] { "UIButton" } },
        { "UI_Language_Japanese", new[] { "UIButton" } },
        { "UI_PropsMessageItem", new[] { "UILabel" } },
        { "UI_PropsMessageCityItem", new[] { "UI_PropsMessageItem", "UILabel" } },
        // A machine model is bound under its actor's BindObj (ActorBase.ChangeModel): its HeroTrigger
        // reaches the actor two up; ChangeModel takes its Animation, the shop preview drops its collider.
        { "Machine_1001", Machine },
        { "Machine_1002", Machine },
        { "Machine_1003", Machine },
        { "Machine_1004", Machine },
        { "Machine_1005", Machine },
        { "Machine_1006", Machine },
        { "Machine_1007", Machine },
        { "Machine_1008", Machine },
        { "HeroSub", new[] { "ActorBase", "SubMove", "BallMove" } },
        { "AddBall", new[] { "ActorBase", "BallMove" } },
        { "TriggerBall", new[] { "ActorBase" } },
        { "Item", new[] { "ActorBase" } },
        { "Item_Team", new[] { "ActorBase" } },
        { "Out_Item_3", new[] { "ActorBase" } },
        { "Map_TriggerBall", new[] { "ActorBase" } },
        { "Map_Item", new[] { "ActorBase" } },
        { "Skill_Hudun", new[] { "ActorBase" } },
        { "Skill_Speed", new[] { "ActorBase" } },
        { "Skill_NoReduction", new[] { "ActorBase" } },
        { "Skill_ImmuneSkill", new[] { "ActorBase" } },
        // Other players and the AI move through Lerp / their state machine on a CharacterController.
        { "OtherPlayer", new[] { "ActorBase", "Lerp", "CharacterController" } },
        { "AI_PVP_1", new[] { "ActorBase", "Lerp", "GameState_PVPAI", "CharacterController" } },
        { "AI_PVE_Boss_1", new[] { "ActorBase", "Lerp", "StateMachineInfo", "GameState_Boss", "CharacterController" } },
        { "AI_PVE_Monster_1", Monster },
        { "AI_PVE_Monster_2", Monster },
        { "AI_PVE_Monster_3", Monster },
        { "AI_PVE_Monster_4", Monster },
        { "AI_PVE_Monster_5", Monster },
        { "AI_PVE_Monster_6", Monster },
        { "AI_PVE_Monster_7", Monster },
        { "Effect_boss_yunshitianjiang", new[] { "ActorBase", "BossItem_1" } },
        { "Effect_boss_jingtaohailang", new[] { "ActorBase", "BossItem_2" } },
        { "Skill_Dici", new[] { "ActorBase", "BossItem_3" } },
        { "Effect_go", new[] { "FollowNode" } },
        { "FlyEffect", new[] { "Fly" } },
        { "Effect_hudun", new[] { "ParticleScaler" } },
        { "Effect_jiasu", new[] { "ParticleScaler" } },
        { "Effect_dileibaozha_01", new[] { "ParticleScaler" } },
        { "Effect_skill_emo", new[] { "ParticleScaler" } },
        { "Effect_skill_emo_01", new[] { "ParticleScaler" } },
        { "Effect_suolian_01", new[] { "ParticleScaler" } },
        { "Effect_skill_xiyin", new[] { "ParticleScaler" } },
        { "Effect_Player09_skill", new[] { "ParticleScaler" } },
    };

    /// <summary>Hands the tables to the Unity stand-in: scene loads build through Build, placeholder
    /// prefabs carry the scripts of Prefabs.</summary>
    public static void Register()
    {
        // Unity loads the game's scripts before the first scene; the stand-in finds them among loaded assemblies.
        Assembly.Load("Game");
        EngineHost.SceneBuilder = Build;
        foreach (KeyValuePair<string, string[]> p in Prefabs)
            EngineHost.PrefabScripts[p.Key] = p.Value;
        // Prefab fields that point into the scene (StateMachineInfo.Battle, ActorBase.curJoystick) stay empty.
        EngineHost.SceneScripts.Add("UI_Battle");
        EngineHost.SceneScripts.Add("ETCJoystick");
        // The battle screen holds four quick-skill slots, one a QuickSkillBag entry.
        EngineHost.ListCounts["UI_Battle.SkillList"] = 4;
        // and up to five stage goals (eat items, players, balls; split; use a skill).
        EngineHost.ListCounts["UI_Battle.Term"] = 5;
        EngineHost.ListCounts["UI_Battle.TermNum"] = 5;
    }

    /// <summary>Builds the named scene from Table: every object first, inactive, then each root is set
    /// active in table order, which wakes its scripts.</summary>
    public static void Build(string scene)
    {
        string[] lines;
        if (!Table.TryGetValue(scene, out lines))
        {
            Debug.LogError("Scene '" + scene + "' is not in the scene table");
            return;
        }
        List<GameObject> roots = new List<GameObject>();
        foreach (string line in lines)
        {
            int colon = line.IndexOf(':');
            string[] path = line.Substring(0, colon).Trim().Split('/');
            string what = line.Substring(colon + 1).Trim();

            GameObject go = roots.Find(r => r.name == path[0]);
            if (go == null)
            {
                go = EngineHost.CreateObject(path[0]);
                go.SetActive(false);
                roots.Add(go);
            }
            for (int i = 1; i < path.Length; i++)
            {
                Transform t = go.transform.Find(path[i]);
                if (t == null)
                {
                    t = new GameObject(path[i]).transform;
                    t.SetParent(go.transform, false);
                }
                go = t.gameObject;
            }

            if (what.Contains("="))
                Set(go, what);
            else if (what != "")
                foreach (string name in what.Split(','))
                {
                    Type t = TypeOf(name.Trim());
                    if (t == null) continue;
                    if (typeof(MonoBehaviour).IsAssignableFrom(t)) EngineHost.AddScripts(go, t.Name);
                    else if (go.GetComponent(t) == null) go.AddComponent(t);
                }
        }
        Debug.Log("Scene " + scene + ": " + roots.Count + " objects");
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static Type TypeOf(string name)
    {
        Type t = EngineHost.FindScriptType(name) ?? typeof(Component).Assembly.GetType("UnityEngine." + name);
        if (t == null) Debug.LogError("No component named " + name);
        return t;
    }

    /// <summary>"Type.member = value": a field or property of the object's component of that type.</summary>
    static void Set(GameObject go, string what)
    {
        int eq = what.IndexOf('=');
        string target = what.Substring(0, eq).Trim();
        string text = what.Substring(eq + 1).Trim();
        if (target == "GameObject.active")
        {
            go.SetActive(bool.Parse(text));
            return;
        }
        int dot = target.IndexOf('.');
        Type ct = TypeOf(target.Substring(0, dot));
        Component c = ct == null ? null : go.GetComponent(ct);
        if (c == null) return;
        string member = target.Substring(dot + 1);

        FieldInfo f = c.GetType().GetField(member);
        PropertyInfo p = f == null ? c.GetType().GetProperty(member) : null;
        Type type = f != null ? f.FieldType : p.PropertyType;
        object value;
        if (text == "none")
        {
            // Left empty in the scene (the code fills it at run time): no blank object, an array of empty slots.
            object old = f != null ? f.GetValue(c) : p.GetValue(c);
            value = type.IsArray ? Array.CreateInstance(type.GetElementType(), ((Array)old).Length) : null;
        }
        else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            value = Resources.Load(text, type); // an asset the scene names, e.g. a sound
        else if (type == typeof(Vector3))
        {
            string[] xyz = text.Split(',');
            value = new Vector3(Float(xyz[0]), Float(xyz[1]), Float(xyz[2]));
        }
        else
            value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        if (f != null) f.SetValue(c, value);
        else p.SetValue(c, value);
    }

    static float Float(string s)
    {
        return float.Parse(s.Trim(), CultureInfo.InvariantCulture);
    }
}
