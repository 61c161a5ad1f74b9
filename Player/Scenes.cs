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
    /// object the scene holds hidden; "= @path" another object of the scene, "= @path Script.method"
    /// a handler on it, as the Inspector wires them), "path:" is a plain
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
                // MovePos copies the swipe curve from the carousel's own TweenPosition.
                "UI_PlayerShow: UI_PlayerShow, TweenPosition",
                "PhotoManager: PhotoManager",
                "UI_PlayerShow/Effect: ParticleScaler",
                "UI_Message: UI_Message",
                "UI_Message: UI_Message.IsCity = true",
                "UI_Message: UI_Message.audioClip = Prefab/Sound/audioClip",
                "UI_Message/PopupList: UILabel",
                "UI_Message/PopupList: UILabel.text = 全部",
                "UI_Message/Scroll: UIPanel",
                "UI_Message/StrText: UIInput, UILabel",
                // The input shows what is typed on the label beside it.
                "UI_Message/StrText: UIInput.label = @UI_Message/StrText",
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
            "Hero: ActorBase, HeroCtrl, CharacterController",
            "Hero: ActorBase.curUI_PlayerItem = none",
            "Hero: Transform.tag = Player",
            "Hero: HeroCtrl.IsRealHero = true",
            // The camera looks down on the hero: a skill dragged onto the field lands where it sees.
            "Hero/Main Camera: Camera",
            "Hero/Main Camera: Transform.tag = MainCamera",
            "Hero/Main Camera: Transform.localPosition = 0, 20, 0",
            "Hero/Main Camera: Transform.localEulerAngles = 90, 0, 0",
            // The stick moves the hero and tells HeroCtrl (EasyTouch's Inspector events).
            "Hero: ActorBase.curJoystick = @Joystick",
            "Joystick: ETCJoystick.directTransform = @Hero",
            "Joystick: ETCJoystick.onMoveStart = @Hero HeroCtrl.MoveBegin",
            "Joystick: ETCJoystick.onMove = @Hero HeroCtrl.OnMove",
            "Joystick: ETCJoystick.onMoveSpeed = @Hero HeroCtrl.OnMoveSpeed",
            "Joystick: ETCJoystick.onMoveEnd = @Hero HeroCtrl.MoveEnd",
            "UI_Battle: UI_Battle",
            "UI_Battle/TimeNum: UILabel",
            "UI_Battle/PlayerGrid: UIGrid",
            "UI_Battle/SkillList0/Item1: DragDropItem, UI_ItemUse, UITexture",
            "UI_Battle/SkillList1/Item2: DragDropItem, UI_ItemUse, UITexture",
            "UI_Battle/SkillList2/Item3: DragDropItem, UI_ItemUse, UITexture",
            "UI_Battle/SkillList3/Item4: DragDropItem, UI_ItemUse, UITexture",
            // Each slot uses the quick-skill entry of its place.
            "UI_Battle/SkillList0/Item1: UI_ItemUse.Index = 0",
            "UI_Battle/SkillList1/Item2: UI_ItemUse.Index = 1",
            "UI_Battle/SkillList2/Item3: UI_ItemUse.Index = 2",
            "UI_Battle/SkillList3/Item4: UI_ItemUse.Index = 3",
            "UI_Battle/SkillList0/Item1: DragDropItem.Index = 0",
            "UI_Battle/SkillList1/Item2: DragDropItem.Index = 1",
            "UI_Battle/SkillList2/Item3: DragDropItem.Index = 2",
            "UI_Battle/SkillList3/Item4: DragDropItem.Index = 3",
            "UI_Message: UI_Message",
            "UI_Message: UI_Message.audioClip = Prefab/Sound/audioClip",
            "UI_Message/PopupList: UILabel",
            "UI_Message/PopupList: UILabel.text = 全部",
            "UI_Message/Scroll: UIPanel",
            "UI_Message/StrText: UIInput, UILabel",
            "UI_Message/StrText: UIInput.label = @UI_Message/StrText",
            "GameCtrl: GameCtrl",
            arena + ": " + arena,
            arena + ": " + arena + ".Item = none",
        };
        lines.AddRange(values);
        return lines.ToArray();
    }

    /// <summary>
    /// Prefab (last path part) -> the scripts it carries beside the one of its own name, where the
    /// code reaches them on the instance; its collider and its tag ("tag=Ball") where the code reads them,
    /// values it holds ("Script.field=value") and objects it holds hidden ("active=false").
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
        // A machine model is bound under its actor's BindObj: its HeroTrigger reaches the actor two up;
        // its Animation plays the eat and move clips (ActorBase.ani).
        { "Machine_1001", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1002", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1003", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1004", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1005", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1006", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1007", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        { "Machine_1008", new[] { "HeroTrigger", "SphereCollider", "Animation" } },
        // The hero's own split piece: its pieces merge back as the "Player" it is (HeroCtrl's trigger).
        { "HeroSub", new[] { "ActorBase", "SubMove", "BallMove", "tag=Player" } },
        { "AddBall", new[] { "ActorBase", "BallMove", "SphereCollider", "tag=Ball" } },
        { "TriggerBall", new[] { "ActorBase", "SphereCollider", "tag=Ball" } },
        { "Item", new[] { "ActorBase", "SphereCollider", "tag=Item" } },
        { "Item_Team", new[] { "ActorBase", "SphereCollider", "tag=Item_Team" } },
        { "Out_Item_3", new[] { "ActorBase", "SphereCollider", "tag=Out_Item_3" } },
        { "Map_TriggerBall", new[] { "ActorBase", "SphereCollider", "tag=Map_TriggerBall" } },
        { "Map_Item", new[] { "ActorBase", "SphereCollider", "tag=Map_Item" } },
        { "Skill_Hudun", new[] { "ActorBase", "SphereCollider", "tag=Skill_Hudun" } },
        { "Skill_Speed", new[] { "ActorBase", "SphereCollider", "tag=Skill_Speed" } },
        { "Skill_NoReduction", new[] { "ActorBase", "SphereCollider", "tag=Skill_NoReduction" } },
        { "Skill_ImmuneSkill", new[] { "ActorBase", "SphereCollider", "tag=Skill_ImmuneSkill" } },
        { "OtherPlayer", new[] { "ActorBase", "Lerp", "CharacterController", "tag=OtherPlayer" } },
        { "AI_PVP_1", new[] { "ActorBase", "Lerp", "GameState_PVPAI", "CharacterController", "tag=OtherPlayer" } },
        { "AI_PVE_Boss_1", new[] { "ActorBase", "StateMachineInfo", "GameState_Boss", "Lerp", "tag=Boss" } },
        { "Effect_boss_yunshitianjiang", new[] { "ActorBase", "BossItem_1" } },
        { "Effect_boss_jingtaohailang", new[] { "ActorBase", "BossItem_2" } },
        { "Skill_Dici", new[] { "ActorBase", "BossItem_3" } },
        // The results screen: a ranking row a player, and the next-game confirm button.
        { "UI_BattleFinsh", new[]
            {
                "ItemList0: UI_BattleFinshItem", "ItemList1: UI_BattleFinshItem", "ItemList2: UI_BattleFinshItem",
                "ItemList3: UI_BattleFinshItem", "ItemList4: UI_BattleFinshItem", "ItemList5: UI_BattleFinshItem",
                "ItemList6: UI_BattleFinshItem", "ItemList7: UI_BattleFinshItem", "ItemList8: UI_BattleFinshItem",
                "ItemList9: UI_BattleFinshItem", "PvpCheckNextGame: CloseAndOpen",
            }
        },
        { "Effect_go", new[] { "FollowNode" } },
        // The homing projectiles of the bomb and bubble skills.
        { "Effect_skill_zhadan", new[] { "ZhadanFly" } },
        { "Effect_shuiqiutuowei", new[] { "ZhadanFly" } },
        { "FlyEffect", new[] { "Fly" } },
        { "Effect_hudun", new[] { "ParticleScaler" } },
        { "Effect_jiasu", new[] { "ParticleScaler" } },
        { "Effect_dileibaozha_01", new[] { "ParticleScaler" } },
        { "Effect_skill_emo", new[] { "ParticleScaler" } },
        { "Effect_skill_emo_01", new[] { "ParticleScaler" } },
        { "Effect_suolian_01", new[] { "ParticleScaler" } },
        { "Effect_skill_xiyin", new[] { "ParticleScaler" } },
        { "Effect_Player09_skill", new[] { "ParticleScaler" } },
        // "Type.field": what the object of a prefab script's field holds.
        { "UI_LevelMap.ItemObj", new[] { "UI_LevelMapItem" } },
        { "UI_LevelMap.Grid", new[] { "UIGrid" } },
        { "UI_LevelMapItem.EnterBtn", new[] { "UIButton", "UIToggle" } },
        { "UI_BattleFinsh.Item_GetLabel", new[] { "UILabel" } },
        { "UI_PlayerMain.HeadPhoto", new[] { "UITexture" } },
        { "UI_PlayerMain.PhotoTextrue", new[] { "UITexture" } },
        { "UI_PlayerMain.PhotoGrid", new[] { "UIGrid" } },
        { "UI_PlayerMain.BattleSaveGrid", new[] { "UIGrid" } },
        { "UI_PlayerMain.BattleSaveItem", new[] { "UI_BattleSaveItem" } },
        { "UI_PlayerMain.Panel", new[] { "SpringPanel" } },
        { "UI_PlayerMain.MessageGrid", new[] { "UITable" } },
        { "UI_PlayerMain.MessageSub", new[] { "UI_MessageSub" } },
        { "UI_PlayerMain.AddMessage", new[] { "UI_AddMessage" } },
        { "UI_MessageSub.HeadPhoto", new[] { "UITexture" } },
        { "UI_MessageSub.Grid", new[] { "UIGrid" } },
        { "UI_MessageSub.TalkStr", new[] { "UIInput" } },
        { "UI_AddMessage.Grid", new[] { "UIGrid" } },
        { "UI_AddMessage.Item", new[] { "UITexture" } },
        { "UI_HeadPhoto.Grid", new[] { "UIGrid" } },
        // The built-in heads beside the photos; a row's in-use mark waits hidden.
        { "UI_HeadPhoto", new[]
            {
                "HeadPhotoList0: UI_HeadPhotoItem.HeadIndex=0, UI_HeadPhotoItem.HeadStr=###head_0",
                "HeadPhotoList1: UI_HeadPhotoItem.HeadIndex=1, UI_HeadPhotoItem.HeadStr=###head_1",
                "HeadPhotoList2: UI_HeadPhotoItem.HeadIndex=2, UI_HeadPhotoItem.HeadStr=###head_2",
            }
        },
        { "UI_HeadPhotoItem.IsUse", new[] { "active=false" } },
        { "UI_MessagePhoto.Grid", new[] { "UIGrid" } },
        { "UI_MessageItem.PhotoGrid", new[] { "UIGrid" } },
        { "UI_MessageItem.LikeGrid", new[] { "UIGrid" } },
        { "UI_MessageItem.UI_MessageSub1", new[] { "UI_MessageSubItem" } },
        { "UI_MessageItem.UI_MessageSub2", new[] { "UI_MessageSubItem" } },
        { "UI_FriendInfo.HeadPhoto", new[] { "UITexture" } },
        { "UI_FriendInfo.PhotoGrid", new[] { "UIGrid" } },
        { "UI_FriendInfo.PhotoTextrue", new[] { "UITexture" } },
        { "UI_FriendInfo.BattleSaveGrid", new[] { "UIGrid" } },
        { "UI_FriendInfo.Panel", new[] { "SpringPanel" } },
        { "UI_FriendInfo.MessageGrid", new[] { "UITable" } },
        { "UI_FriendInfo.MessageSub", new[] { "UI_MessageSub" } },
        { "UI_Friend.UIFriendGrid", new[] { "UIGrid" } },
        { "UI_Friend.UIFriendItem", new[] { "UI_FriendItem" } },
        { "UI_FindFriend.Grid", new[] { "UIGrid" } },
        { "UI_FindFriend.Item", new[] { "UI_FindFriendItem" } },
        { "UI_LikeList.Grid", new[] { "UIGrid" } },
        { "UI_LikeList.Item", new[] { "UI_LikeListItem" } },
        { "UI_LikeList.Camera", new[] { "Camera", "UICamera" } },
        // The profile screens' row prefabs.
        { "UI_PhotoItem", new[] { "UITexture" } },
        { "UI_HeadPhotoItem", new[] { "UITexture" } },
        { "UI_MessageAddPhotoItem", new[] { "UITexture" } },
        { "UI_AddMessageItem", new[] { "UITexture" } },
        { "UI_MessageItem1", new[] { "UI_MessageItem" } },
        { "UI_MessageItem2", new[] { "UI_MessageItem" } },
        { "UI_MessageItem3", new[] { "UI_MessageItem" } },
        { "UI_MessageItem4", new[] { "UI_MessageItem" } },
        { "UI_BattleSevaItem", new[] { "UI_BattleSaveItem" } },
        { "UI_Shop.Grid", new[] { "UIGrid" } },
        { "UI_Shop.ShopItemPrefab", new[] { "UI_ShopItem" } },
        { "UI_ShopItem.ImgItem", new[] { "UITexture" } },
        { "UI_ShopItem.ImgMoney", new[] { "UITexture" } },
        { "UI_MoneyShop.Grid", new[] { "UIGrid" } },
        { "UI_MoneyShop.MonetShopItem", new[] { "UI_MoneyShopItem" } },
        // The top-up screen: AnySDK's pay button and the App Store purchase.
        { "UI_Czfs", new[] { "UI_Pay", "BoxCollider", "MyStoreClass" } },
        { "UI_Bag.Bag", new[] { "UI_BagItem" } },
        { "UI_Bag.Grid", new[] { "UIGrid", "UIScrollView" } },
        { "UI_Bag.Item_BackSlot", new[] { "UITexture" } },
        { "UI_Bag.Item_EyeSlot", new[] { "UITexture" } },
        { "UI_Bag.Item_HeadSlot", new[] { "UITexture" } },
        { "UI_Bag.Item_LeftSlot", new[] { "UITexture" } },
        { "UI_Bag.Item_RightSlot", new[] { "UITexture" } },
        { "UI_Skill.SkillItem", new[] { "UI_SkillItem" } },
        // The lobby's map preview steps through the arenas; a room list row is a button with its label.
        { "UI_PropsItem.UICameraTarget", new[] { "UIToggledObjects.ActivateList=Battle_PVP_1|Battle_PVP_2|Battle_PVP_3" } },
        { "UI_Room.Item", new[] { "UILabel" } },
        { "UI_Skill.Cloase", new[] { "UIButton", "OpenInterface" } },
        // Its start button starts the battle of the map and mode already chosen (a stage, the next round).
        { "UI_Skill.PlayButton_1", new[] { "CloseAndOpen", "CloseAndOpen.EventName=GoBattle" } },
        { "UI_Skill.EquipSkilllist", new[] { "UITexture" } },
        { "UI_Skill.IsBuyLabel", new[] { "UILabel" } },
        { "UI_SkillItem.Desc", new[] { "UILabel" } },
        { "UI_SkillItem.SkillName", new[] { "UILabel" } },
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
        // The tutorial steps (a tap ends one) and the screen guides: one part each, whose tap asks for
        // the next part; with none there the guide is done.
        foreach (int id in new[] { 1, 2, 3, 7, 8, 11, 14, 15, 19, 21, 28 })
            EngineHost.PrefabScripts["Teach_" + id] = new[] { "JackarooClick", "TeachStep" };
        foreach (string screen in new[] { "UI_Bag", "UI_Friend", "UI_PlayerMain", "UI_Ranking" })
            EngineHost.PrefabScripts[screen + "_1"] = new[] { "JackarooClick" };
        EngineHost.ListedOnly.Add(GameGlobal.GameNewPlayerTeachPath);
        // The world boss's minions (GameState_Boss.NeedHelp): bots of the boss's own kind.
        for (int i = 1; i <= 7; i++)
            EngineHost.PrefabScripts["AI_PVE_Monster_" + i] = new[] { "ActorBase", "Lerp", "GameState_Monster", "CharacterController", "tag=Monster" };
        // The results screen lists up to ten players.
        EngineHost.ListCounts["UI_BattleFinsh.ItemList"] = 10;
        // A bot's or boss's prefab cannot hold the scene's battle screen.
        EngineHost.LeftEmpty.Add("StateMachineInfo.Battle");
        // nor can a ranking row hold a player: the code hands it its actor (a team row has none).
        EngineHost.LeftEmpty.Add("UI_PlayerItem.curActorBase");
        // The battle screen holds four quick-skill slots, one a QuickSkillBag entry.
        EngineHost.ListCounts["UI_Battle.SkillList"] = 4;
        // and up to five stage goals (eat items, players, balls; split; use a skill).
        EngineHost.ListCounts["UI_Battle.Term"] = 5;
        EngineHost.ListCounts["UI_Battle.TermNum"] = 5;
        EngineHost.ListCounts["UI_LevelMap.Term"] = 5;
        // The wait room shows a team of five, one slot a member.
        EngineHost.ListCounts["UI_PropsItem.OtherPlayerItemList"] = 5;
        EngineHost.ListCounts["UI_HeadPhoto.HeadPhotoList"] = 3;
        // The bag's machine viewer has the carousel's seven places (its code indexes them by slot key).
        EngineHost.ListCounts["UI_BagShow.Pos"] = 7;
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
                Set(go, what, roots);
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
    static void Set(GameObject go, string what, List<GameObject> roots)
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
        else if (text.StartsWith("@"))
            value = Reference(roots, text.Substring(1), type, f != null ? f.GetValue(c) : p.GetValue(c));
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

    /// <summary>"path" or "path Script.method": the object at path (as the field's type) or that handler,
    /// in place of the blank child the stand-in gave the field.</summary>
    static object Reference(List<GameObject> roots, string text, Type type, object blank)
    {
        string[] parts = text.Split(' ');
        string[] path = parts[0].Split('/');
        GameObject go = roots.Find(r => r.name == path[0]);
        if (path.Length > 1) go = go.transform.Find(string.Join("/", path, 1, path.Length - 1)).gameObject;
        UnityEngine.Object old = blank as UnityEngine.Object;
        if (old != null) UnityEngine.Object.DestroyImmediate(old is Component ? ((Component)old).gameObject : old);
        if (parts.Length > 1)
        {
            int dot = parts[1].IndexOf('.');
            return Delegate.CreateDelegate(type, go.GetComponent(TypeOf(parts[1].Substring(0, dot))), parts[1].Substring(dot + 1));
        }
        return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
    }

    static float Float(string s)
    {
        return float.Parse(s.Trim(), CultureInfo.InvariantCulture);
    }
}
