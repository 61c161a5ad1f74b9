/*
 * Holds game-wide state as static fields and offers helpers that act on the running scene. Most
 * helpers look objects up by name when called (NewPlayerTeach, Camera_NewPlayer, Microphone,
 * Sound, the three map marker objects), and several return early when theirs is missing. The
 * tutorial helpers share one sequence: clear the NewPlayerTeach holder, load a prefab from
 * GameNewPlayerTeachPath, disable the joystick and every UICamera, then re-enable only
 * Camera_NewPlayer. CheckEnd compares the Eat/Use counters and UseSkillList with the limits of the
 * BattleDef chosen by BattleDefID. CheckEnd, CostRMB and AnalyticsEvent each build a packet and
 * hand it to Global.Send.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Sockets;
using Common;
using MiteVia;
using Network;
using FPS;

/// <summary>
/// Being static, every field keeps its value across scene loads until some code resets it, and any
/// script can read or change it without an instance.
/// </summary>
public static class GameGlobal
{
    /// <summary>
    ///   游戏资源文件路径
    /// </summary>
    public static string GamePrefabPath = "Prefab/";

    /// <summary>
    /// 物品预设路径
    /// </summary>
    public static string GameItemPrefabPath = "Prefab/Item/";

    /// <summary>
    /// Npc预设路径
    /// </summary>
    public static string GameNpcPrefabPath = "Prefab/NPC/";

    /// <summary>
    /// UI预设路径
    /// </summary>
    public static string GameUIPath = "Prefab/UI/";

    /// <summary>
    /// 游戏场景路径
    /// </summary>
    public static string GameScene = "Prefab/Scene/";

    /// <summary>
    /// 物品图片路径
    /// </summary>
    public static string GameTexturePath = "Prefab/GUI/ItemIcon/";

    /// <summary>
    /// 技能资源路径
    /// </summary>
    public static string GameSkillPath = "Prefab/Skill/";

    /// <summary>
    /// 战斗场景路径
    /// </summary>
    public static string GameBattlePath = "Prefab/Battle/";

    /// <summary>
    /// 新手引导路径
    /// </summary>
    public static string GameNewPlayerTeachPath = "Prefab/Teach/";

    /// <summary>
    /// 剧情对白
    /// </summary>
    public static string GameTalkPath = "Prefab/Talk/";

    /// <summary>
    /// 特效路径
    /// </summary>
    public static string GameEffectPath = "Prefab/Effect/";

    /// <summary>
    /// 声音路径
    /// </summary>
    public static string GameSoundPath = "Prefab/Sound/";

    /// <summary>
    /// Monster路径
    /// </summary>
    public static string GameMonsterPath = "Prefab/Monster/";

    /// <summary>
    /// 当前游戏所在场景
    /// </summary>
    public static string SceneName = "Login";

    /// <summary>
    /// 玩家物体是否创建
    /// </summary>
    public static bool HavePlayer = false;

    /// <summary>
    /// 资源缓存库
    /// </summary>
    public static Dictionary<int, GameObject> SpawnerObjs = new Dictionary<int, GameObject>();

    public static string JavaPlatformType = "AnySDK";

    // 账号注册使用
    public static string InputUsernameTxt = string.Empty; // 账号
    public static string Input_Password2 = string.Empty; // 确认密码
    public static string Input_Password1 = string.Empty; // 密码
    public static bool IsPanelRegist1 = true; // 是否为第一个注册面板

    /// <summary>
    /// 账号
    /// </summary>
    public static string Username = string.Empty;

    /// <summary>
    /// 密码
    /// </summary>
    public static string Password = string.Empty;

    /// <summary>
    /// 主角列为-1，其他playerData列表中的Index从0开始，
    /// 列表PlayerList中存有所有角色数据，进入游戏设置GameGlobal.PlayerIndex
    /// </summary>
    public static int PlayerIndex = -1;

    /// <summary>
    /// 被查看的别人被动技能的ID
    /// </summary>
    public static int PassiveIndex = -1;

    /// <summary>
    /// 被查看的别人被动技能的ID
    /// </summary>
    public static int PassiveID = 0;

    /// <summary>
    /// 别人的角色列表
    /// </summary>
    public static Dictionary<int, GameObject> OtherPlayerList = new Dictionary<int, GameObject>();

    /// <summary>
    /// 同步包队列
    /// </summary>
    public static List<PK_JsonPack> PackList = new List<PK_JsonPack>();

    /// <summary>
    /// 队伍列表
    /// </summary>
    public static Dictionary<int, List<GameObject>> TeamList = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// 队列锁
    /// </summary>
    public static object Locker = new object();

    /// <summary>
    /// 玩家名
    /// </summary>
    public static string PlayerName = string.Empty;

    /// <summary>
    /// 限制每回合时间
    /// </summary>
    public static int OneRoundTime = 0;

    /// <summary>
    /// 当前玩家物体
    /// </summary>
    public static GameObject curPlayerObj = null;

    /// <summary>
    /// 当前玩家的目标移动坐标列表
    /// </summary>
    public static List<MoveData> MoveDataList = new List<MoveData>();

    /// <summary>
    /// 房间类型
    /// </summary>
    public static RoomType roomtype = RoomType.ROOM_TYPE_FREE1V1;

    /// <summary>
    /// 场景中的物品
    /// </summary>
    public static bool IsItem = false;

    /// <summary>
    /// 物品是否可用
    /// </summary>
    public static bool CanUseItem = true;

    /// <summary>
    /// 玩家是否可以移动
    /// </summary>
    public static bool CanMove = true;

    /// <summary>
    /// 是否混动以操作移动 -- 要快
    /// </summary>
    public static bool ChaosMove = false;

    /// <summary>
    /// 商店中的商品ID
    /// </summary>
    public static int ShopDefID = 0;

    /// <summary>
    /// 其他玩家的数据
    /// </summary>
    public static PlayerData OtherPlayerData = null;
    

    /// <summary>
    /// 玩家数据列表
    /// </summary>
    public static List<PlayerData_Finish> PlayerDataList = new List<PlayerData_Finish>();

    /// <summary>
    /// 任务界面选中的任务ID
    /// </summary>
    public static int BattleDefID = 0;

    /// <summary>
    /// 吃了几个道具checks
    /// </summary>
    public static int EatItemNum = 0;

    /// <summary>
    /// 吃了几个人checks
    /// </summary>
    public static int EatPlayerNum = 0;

    /// <summary>
    /// 吃了几个球checks
    /// </summary>
    public static int EatBallsNum = 0;

    /// <summary>
    /// 使用了几次分裂checks
    /// </summary>
    public static int UseSplitNum = 0;

    /// <summary>
    /// 使用技能列表checks
    /// </summary>
    public static Dictionary<int,int> UseSkillList=new Dictionary<int, int>();

    /// <summary>
    /// 从buff里获取的普攻可否使用状态，请勿使用，程序使用（外挂）
    /// </summary>
    public static bool IsEndMove = true;

    /// <summary>
    /// 移动是否可用
    /// </summary>
    public static int IsCanEndMove = -1;
    
    /// <summary>
    /// 音效开关
    /// </summary>
    public static bool Sound = true;

    /// <summary>
    /// 音乐开关
    /// </summary>
    public static bool Music = true;

    /// <summary>
    /// 摇杆
    /// </summary>
    public static GameObject Joystick = null;

    /// <summary>
    /// 技能摇杆
    /// </summary>
    public static GameObject SKillJoystick = null;

    /// <summary>
    /// 是否为个人排行榜
    /// </summary>
    public static bool IsPersonal = false;

    /// <summary>
    /// 使用的货币是否为第一个
    /// </summary>
    public static bool IsMoney1 = false;

    /// <summary>
    /// 选择排行榜ID
    /// </summary>
    public static int RankingSelectID = -1;

    /// <summary>
    /// 总榜数据
    /// </summary>
    public static List<List<RankingPlayerData>> RankingTimeList = new List<List<RankingPlayerData>>();

    /// <summary>
    /// 当前选中排行榜
    /// </summary>
    public static List<RankingPlayerData> CurrRankingList;

    /// <summary>
    ///  对象池
    /// </summary>
    public static Dictionary<string, FastPool> PoolList = new Dictionary<string, FastPool>();

    /// <summary>
    /// 战斗里使用团队信息
    /// </summary>
    public static int[] TeamMachine = new int[] { 1001, 1001, 1002, 1003, 1004, 1005, 1006, 1007 };

    /// <summary>
    /// 战斗物品池
    /// </summary>
    public static GameObject ItemPool = null;

    /// <summary>
    /// 战斗UI
    /// </summary>
    public static UI_Battle UI_BattleObj = null;

    /// <summary>
    /// 战斗主控制功能
    /// </summary>
    public static GameCtrl GameCtrlObj = null;

    /// <summary>
    /// 即时获取的找到朋友
    /// </summary>
    public static List<SearchFriendData> FindFriendList = null;

    /// <summary>
    /// 记录排行榜"我的排名"
    /// </summary>
    public static int CurRankNum = 1;

    /// <summary>
    /// 获取添加过的好友
    /// </summary>
    public static Dictionary<int, MiteVia.FriendData> FriendList_Like = null;


    /// <summary>
    /// 战斗是否可以开始
    /// LocalSyncBase 里获取
    /// </summary>
    public static Dictionary<int,bool> IsPrepare=new Dictionary<int, bool>();

    /// <summary>
    /// 声音AudioSource
    /// </summary>
    public static AudioSource ScenesAudioSound = null;

    #region 聊天
    /// <summary>
    /// 家族成员信息
    /// </summary>
    public static List<PlayerData> MessageDateList = new List<PlayerData>();
    #endregion

    /// <summary>
    /// 是否显示新手引导信息
    /// </summary>
    public static bool IsNewPlayerTeachInfo = false;

    /// <summary>
    /// 地图名
    /// </summary>
    public static string MapName = string.Empty;

    /// <summary>
    /// 玩家死亡
    /// </summary>
    public static bool heroIsDead = false;

    /// <summary>
    /// 游戏是否暂停
    /// </summary>
    public static bool gamePause = false;

    /// <summary>
    /// 孔雀boss
    /// </summary>
    public static GameObject PVEBoss = null;

    /// <summary>
    /// 出城的角色
    /// </summary>
    public static int CityActorID = 0;

    /// <summary>
    /// CostRMB takes a parameter with the same name, so inside that method BuyItemIndex means the
    /// argument, not this field.
    /// </summary>
    public static int BuyItemIndex = -1;
    public static int ShopID = -1;

    /// <summary>
    /// 金币/钻石商店 (the shop UI_MoneyShopItem lists)
    /// </summary>
    public static int CommonShopIndex = 20003;
    /// <summary>
    /// The row chosen in UI_MoneyShop (UI_MoneyShopItem.Buy sets UI_MoneyShop.Index)
    /// </summary>
    public static int ShopBuyIndex { get { return UI_MoneyShop.Index; } }

    /// <summary>
    /// 组队房间选择的地图
    /// </summary>
    public static int MapIndex = 0;

    public static bool IsListPauseGame = false;

    /// <summary>
    /// 处理一帧开始协同问题
    /// </summary>
    public static bool IsStartCoroutine = false;

    /// <summary>
    /// 房间信息
    /// </summary>
    public static List<RoomData> RoomDataList = null;
    public static string RoomPassword = string.Empty;
    public static string RoomName = string.Empty;

    /// <summary>
    /// 附近玩家的信息(城市好友)具体查看PK_GetCityFriend_MiteVia_ACK
    /// </summary>
    public static List<SearchFriendData_SameCity> CityFriendList = new List<SearchFriendData_SameCity>(); 

    public static bool IsCanLookEquip = true;

    /// <summary>
    /// 文本类型
    /// </summary>
    public static StringInfoType stringType = 0;

    /// <summary>
    /// 充值数据
    /// </summary>
    public static PayData GamePayData = null;

    public static Battle_PVP_1 Map_PVP_1 = null;
    public static Battle_PVP_2 Map_PVP_2 = null;
    public static Battle_PVP_3 Map_PVP_3 = null;

    /// <summary>
    /// 指引string
    /// </summary>
    public static string JackarooStr = string.Empty;

    public static GameObject Link;

    /// <summary>
    /// 使用的小球
    /// </summary>
    public static string UseAddBallStr = "Default";

    /// <summary>
    /// These four are set together by OpenConfirm right before it creates the confirm panel.
    /// </summary>
    public static string ConfirmTxt = string.Empty;
    public static string YesButtonTxt = string.Empty;
    public static string NoButtonTxt = string.Empty;
    public static ConfirmFunc  CurConfirmFunc=null;

    public static DropLinePlayerData CurDropLinePllayerData=null;

    public static int MessageUserID = 0;
    public static string MessageName = string.Empty;

    /// <summary>
    /// 战斗任务是否已完成
    /// </summary>
    public static bool IsFinish = false;

    /// <summary>
    /// Picks the ball prefab name to use and writes it to UseAddBallStr; the saved choice is stored
    /// in PlayerPrefs per player id.
    /// </summary>
    public static void GetUseAddBallStr()
    {
        // The reset comes first, so a saved choice that no owned item matches falls back to
        // "Default".
        GameGlobal.UseAddBallStr = "Default";
        // PlayerPrefs.GetString returns an empty string for a missing key, so a player who never
        // chose a ball skips the scan.
        if (PlayerPrefs.GetString("UseAddBallId" + Hero.playerData._id) != string.Empty)
        {
            for (int i = 0; i < MiteVia.Hero.playerData.InventoryBag.items.Count; i++)
            {
                ItemData itemData = MiteVia.Hero.playerData.InventoryBag.items[i];
                // An item with no definition is skipped; the items after it are still checked.
                if (!ItemParser.ItemDefInfos.ContainsKey(itemData.DefId))
                    continue;
                ItemDef item = ItemParser.ItemDefInfos[itemData.DefId];

                // Only an item in the bag whose PrefabName equals the saved string is accepted.
                // For example, a saved "Red" with no "Red" item in the bag leaves "Default".
                if (item.PrefabName != PlayerPrefs.GetString("UseAddBallId" + Hero.playerData._id))
                    continue;

                // The loop doesn't stop at the first match; later matches write the same string
                // again.
                GameGlobal.UseAddBallStr = PlayerPrefs.GetString("UseAddBallId" + Hero.playerData._id);
            }
        }
    }

    /// <summary>
    /// 根据场景名称，加载不同的场景
    /// </summary>
    /// <param name="name"></param>
    public static void LoadLevel(string name)
    {
        // Guards against a second load starting while one is running. The flag is set below and
        // isn't cleared in this method.
        if (IsStartCoroutine)
            return;

        GameObject loadingMap = GameObject.Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Loading")) as GameObject;
        // Unity names an instantiated copy "<name>(Clone)". Cutting the last 7 characters turns
        // "UI_Loading(Clone)" back into "UI_Loading", so lookups by the prefab name still work.
        loadingMap.name = loadingMap.name.Substring(0, loadingMap.name.Length - 7);

        // Only "City" updates SceneName here; loading any other scene leaves the old value.
        if (name == "City")
        {
            GameGlobal.SceneName = "City";
        }

        // Set before LoadLevel is called on the loading panel, so a call made during that load is
        // already refused.
        IsStartCoroutine = true;

        loadingMap.GetComponent<UI_Loading>().Name = name;
        loadingMap.GetComponent<UI_Loading>().LoadLevel();
    }

    /// <summary>
    /// 根据物体的名称销毁场景物体
    /// </summary>
    /// <param name="Name">Name.</param>
    public static void Delobj(string Name)
    {
        // GameObject.Find returns only the first active object with this name, so only one is
        // destroyed per call, and inactive objects are never found.
        GameObject obj = GameObject.Find(Name);
        if (obj != null)
            GameObject.Destroy(obj);
    }

    /// <summary>
    /// 获取声音控件
    /// </summary>
    public static void InitMicrophone()
    {
        // Must run before PlayRecordData, which refuses to play while the Microphone source has no
        // clip.
        GameObject go = GameObject.Find("Microphone");

        if (go == null)
            return;

        AudioSource micSource = go.GetComponent<AudioSource>();
        // This creates a 1-sample, mono, 8 kHz placeholder clip. PlayRecordData plays voice only
        // once the source has a clip, and gives it one as long as the samples it plays.
        micSource.clip = AudioClip.Create("a", 1, 1, GameCtrl.SamplingRate, false);
    }

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="samples"></param>
    public static void PlayRecordData(float[] samples)
    {
        GameObject go = GameObject.Find("Microphone");
        if (go == null)
            return;
        AudioSource mphoneAuido = go.GetComponent<AudioSource>();
        // No clip means InitMicrophone hasn't set up this source yet, and the voice data is
        // dropped.
        if (mphoneAuido.clip == null)
            return;
        // The samples get a mono, 8 kHz clip of their own length, written from offset 0.
        mphoneAuido.clip = AudioClip.Create("a", samples.Length, 1, GameCtrl.SamplingRate, false);
        mphoneAuido.clip.SetData(samples, 0);
        mphoneAuido.Play();
    }

    /// <summary>
    ///  打开某个UI界面。
    /// </summary>
    public static void OpenInterface(string openStr)
    {
        // Builds a one-off OpenInterface and triggers it as if clicked, with EventName naming the
        // UI to open.
        OpenInterface openUI = new OpenInterface();
        openUI.EventName = openStr;
        openUI.OnClick();
    }

    /// <summary>
    ///  关闭并销毁某个UI界面。
    /// </summary>
    public static void CloesInterface(string closeStr)
    {
        // The same one-off trigger as OpenInterface, but it only fills DestoryInterfaces, so the
        // click destroys the named UI.
        OpenInterface closeUI = new OpenInterface();
        closeUI.DestoryInterfaces.Add(closeStr);
        closeUI.OnClick();
    }
	
    #region 其他代码
    /// <summary>
    /// 改变TargetObj层数,是物体生成在最顶层效果 
    /// </summary>
    public static void SetLayer(GameObject TargetObj, string LayerName)
    {
        // GetComponentsInChildren includes the root itself but by default skips inactive children,
        // so those keep their old layer.
        Transform[] ts = TargetObj.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
            t.gameObject.layer = LayerMask.NameToLayer(LayerName);
    }

    /// <summary>
    /// 设置UI图片
    /// </summary>
    /// <returns>The item icon.</returns>
    /// <param name="curObj">Current object.</param>
    /// <param name="IconName">Icon name.</param>
    public static void SetItemIcon(GameObject curObj, string IconName)
    {
        if (curObj == null)
            return;

        if (curObj.GetComponent<UITexture>() == null)
            return;

        // For example, IconName "Sword" loads "Prefab/GUI/ItemIcon/Sword". If Resources.Load finds
        // nothing, the cast gives null and the texture is cleared.
        curObj.GetComponent<UITexture>().mainTexture = Resources.Load(GameTexturePath + IconName) as Texture;
    }

    /// <summary>
    /// 检查所有验证与任务是否完成
    /// </summary>
    public static void CheckEnd()
    {
        // Once the task is marked finished, no more checks or finish packets happen.
        if (IsFinish)
            return;
        if (!BattleParser.BattleDefInfos.ContainsKey(BattleDefID))
            return;
        // The task display is refreshed on every check, whether or not the goals are met yet.
        UI_Battle ui_battle = GameObject.FindObjectOfType<UI_Battle>();
        if (ui_battle)
            ui_battle.UpdateTask();
        BattleDef battle = BattleParser.BattleDefInfos[BattleDefID];

        bool skillDone = false;
        // A LimitUseSkillDefID that isn't a known skill means the battle has no skill goal, so
        // that goal counts as met in the else branch.
        if (SkillParser.SkillDefInfos.ContainsKey(battle.LimitUseSkillDefID))
        {
            if (UseSkillList.ContainsKey(battle.LimitUseSkillDefID))
            {
                int num = UseSkillList[battle.LimitUseSkillDefID];
                if (num >= battle.LimitUseSkillNum)
                    skillDone = true;
            }
        }
        else
        {
            skillDone = true;
        }

        // Every counter must reach its limit. For example, with LimitEatBallsNum 10 and
        // EatBallsNum 9, nothing is sent even if all the other goals are met.
        if (EatItemNum >= battle.LimitEatItemNum && EatPlayerNum >= battle.LimitEatPlayerNum
            && EatBallsNum >= battle.LimitEatBallsNum && UseSplitNum >= battle.LimitUseSplitNum && skillDone)
        {
            PK_BattleFinish_MiteVia_CMD finBattle = new PK_BattleFinish_MiteVia_CMD();
            finBattle.BattleID = BattleDefID;
            Global.Send(finBattle, true);
        }
    }

    /// <summary>
    /// 创建新手引导功能
    /// </summary>
    public static void CreateTeach()
    {
        // The player's current tutorial step must exist in NewPlayerTeachDefInfos; otherwise
        // nothing changes.
        if (!NewPlayerTeachParser.NewPlayerTeachDefInfos.ContainsKey(MiteVia.Hero.playerData.NewPlayerTeachID))
            return;
        GameObject obj = GameObject.Find("NewPlayerTeach");
        if (obj == null)
            return;
        // The flag is cleared before the tutorial holder is emptied and a new step is built.
        WebSocketClient.IsEnd = false;
        Common.Helper.DestroyChildren(obj);
        Debug.Log("新手引导" + Hero.playerData.NewPlayerTeachID);
        // Step 200 marks the end of the tutorial: instead of loading a step, the else branch gives
        // input back to every UICamera.
        if (Hero.playerData.NewPlayerTeachID != 200)
		{
            // For example, step 3 loads "Prefab/Teach/Teach_3" and binds it under the
            // NewPlayerTeach holder.
            GameObject newTeach = GameObject.Instantiate(Resources.Load(GameGlobal.GameNewPlayerTeachPath + "Teach_" + Hero.playerData.NewPlayerTeachID.ToString(), typeof(GameObject))) as GameObject;
            Common.Helper.Bind(obj.transform, newTeach, false);
            ETCJoystick joystick = GameObject.FindObjectOfType<ETCJoystick>();
            if (joystick != null)
            {
                joystick.enabled=false;
            }
            // Every UICamera is switched off first and then Camera_NewPlayer alone is switched
            // back on, so only the tutorial UI takes input. Reversing the order would leave
            // Camera_NewPlayer disabled too.
            UICamera[] cameras = GameObject.FindObjectsOfType<UICamera>();
            foreach (UICamera item in cameras)
            {
                item.enabled=false;
            }

            // Unlike CheckTeach, there is no null check here, so Camera_NewPlayer must exist when
            // a step is created.
            GameObject.Find("Camera_NewPlayer").GetComponent<UICamera>().enabled=true;
        }
        else
        {
            UICamera[] cameras = GameObject.FindObjectsOfType<UICamera>();
            foreach (UICamera item in cameras)
            {
                item.enabled=true;
            }
        }
    }

    /// <summary>
    /// 创建指引
    /// </summary>
    /// <param name="JackarooName"></param>
    /// <param name="Index"></param>
    public static void Jackaroo(string JackarooName, int Index)
    {
        GameObject obj = GameObject.Find("NewPlayerTeach");
        if (obj == null)
            return;
        WebSocketClient.IsEnd = false;
        Common.Helper.DestroyChildren(obj);
        // For example, JackarooName "Shop" and Index 2 load "Prefab/Teach/Shop_2". The next index
        // with no prefab ends the guide.
        GameObject go = Resources.Load(GameGlobal.GameNewPlayerTeachPath + JackarooName + "_" + Index) as GameObject;
        // A missing prefab means the guide has no more steps: input is restored and the guide is
        // recorded as done.
        if (go != null)
        {
            GameObject newTeach = GameObject.Instantiate(go) as GameObject;
            Common.Helper.Bind(obj.transform, newTeach, false);
            ETCJoystick joystick = GameObject.FindObjectOfType<ETCJoystick>();
            if (joystick != null)
            {
                joystick.enabled = false;
            }
            UICamera[] cameras = GameObject.FindObjectsOfType<UICamera>();
            foreach (UICamera item in cameras)
            {
                item.enabled = false;
            }

            GameObject.Find("Camera_NewPlayer").GetComponent<UICamera>().enabled = true;
        }
        else
        {
            UICamera[] cameras = GameObject.FindObjectsOfType<UICamera>();
            foreach (UICamera item in cameras)
            {
                item.enabled = true;
            }

            // Stores "1" under JackarooStr plus the player id, so JackarooStr must already be set
            // for the done flag to land under the right key.
            PlayerPrefs.SetString(JackarooStr + MiteVia.Hero.playerData._id, "1");
        }
    }

    /// <summary>
    /// 检查新手任务
    /// </summary>
    /// <param name="TeachID"></param>
    public static void CheckTeach(int TeachID)
    {
        Debug.Log(Hero.playerData.NewPlayerTeachID);
        // Nothing happens once the tutorial is over (step 200) or when the caller's step isn't the
        // current one.
        if (Hero.playerData.NewPlayerTeachID == 200)
            return;
        if (Hero.playerData.NewPlayerTeachID != TeachID)
            return;

        // CreateTeach already disables input and enables Camera_NewPlayer when it builds a step.
        // The same steps are repeated here, this time checking that Camera_NewPlayer exists.
        GameGlobal.CreateTeach();
        ETCJoystick joystick = GameObject.FindObjectOfType<ETCJoystick>();
        if (joystick != null)
        {
            joystick.enabled = false;
        }
        UICamera[] cameras = GameObject.FindObjectsOfType<UICamera>();
        foreach (UICamera item in cameras)
        {
            item.enabled = false;
        }

        if (GameObject.Find("Camera_NewPlayer"))
        {
            GameObject.Find("Camera_NewPlayer").GetComponent<UICamera>().enabled=true;
        }
    }

    /// <summary>
    /// 新手任务没有提示语音时播放音效
    /// </summary>
    /// <returns>The audio source.</returns>
    /// <param name="Clip">Clip.</param>
    /// <param name="Volume">Volume.</param>
    public static AudioSource PlayClipAtPoint(AudioClip Clip, float Volume)
    {
        GameObject go = new GameObject("One Shot audio");
        AudioSource tempSource = go.AddComponent<AudioSource>();
        tempSource.clip = Clip;
        tempSource.volume = Volume;
        // A spatialBlend of 0 plays the clip as 2D, so its volume doesn't depend on where the
        // object is.
        tempSource.spatialBlend = 0f;
        tempSource.Play();

        // The delay is the clip length times timeScale, with a floor of 0.01. For example, a 2 s
        // clip at timeScale 0.5 gets a 1 s delay, and at timeScale 0 it gets 0.02 s.
        GameObject.Destroy(go, Clip.length * ((Time.timeScale < 0.01f) ? 0.01f : Time.timeScale));
        return tempSource;
    }

    /// <summary>
    /// 创建物体，用于创建开始引导的物体，在地图范围内随机选取地面坐标
    /// </summary>
    /// <param name="Obj">Object.</param>
    /// <param name="Num">Number.</param>
    public static void CreateObj_NewPlayerTeach(GameObject Obj, int Num)
    {
        // Counts successful spawns only; a ray that misses the ground doesn't count and another
        // point is tried.
        int index = 0;
        GameObject LeftTop = GameObject.Find("LeftTop_Pos");
        GameObject RightBottom = GameObject.Find("RightBottom_Pos");
        GameObject Top = GameObject.Find("Top_Pos");

        // Needs LeftTop_Pos, RightBottom_Pos and Top_Pos to be active in the scene. The count
        // check comes after the raycast, so even with Num zero or less one attempt is made and a
        // hit still spawns.
        while (true)
        {
            // Random.Range on floats accepts the bounds in either order, so the marker corners can
            // be placed either way round on x and z.
            float x = UnityEngine.Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x);
            float z = UnityEngine.Random.Range(LeftTop.transform.position.z, RightBottom.transform.position.z);

            Vector3 StartPos = new Vector3(x, Top.transform.position.y, z);
            RaycastHit hit;
            //遍历所有地面，找到出生坐标
            hit = new RaycastHit();

            // Casts up to 100 units down from the Top_Pos height, hitting only the "Ground" layer;
            // the spawn height is taken from the hit point.
            if (Physics.Raycast(StartPos, Vector3.down, out hit, 100, LayerMask.GetMask(new string[] { "Ground" })))
            {
                GameObject.Instantiate(Obj, new Vector3(x, hit.point.y, z), Quaternion.identity);
                index++;
            }
            if (index >= Num)
                break;
        }
    }

    /// <summary>
    /// 获取创建坐标
    /// </summary>
    /// <returns>The create position.</returns>
    /// <param name="num">Number.</param>
    public static List<MapPos> GetCreatePos(int num)
    {
        // Samples points the same way as CreateObj_NewPlayerTeach, but returns the ground
        // positions instead of spawning objects.
        GameObject LeftTop = GameObject.Find("LeftTop_Pos");
        GameObject RightBottom = GameObject.Find("RightBottom_Pos");
        GameObject Top = GameObject.Find("Top_Pos");

        List<MapPos> mapPosList = new List<MapPos>();
        // Misses are retried until num hits are gathered. With num zero or less, the result of the
        // first attempt (zero or one point) is returned.
        while (true)
        {
            float x = UnityEngine.Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x);
            float z = UnityEngine.Random.Range(LeftTop.transform.position.z, RightBottom.transform.position.z);

            Vector3 StartPos = new Vector3(x, Top.transform.position.y, z);
            RaycastHit hit;
            //遍历所有地面，找到出生坐标
            hit = new RaycastHit();

            if (Physics.Raycast(StartPos, Vector3.down, out hit, 100, LayerMask.GetMask(new string[] { "Ground" })))
            {
                MapPos mapPos = new MapPos();
                mapPos.PosX = x;
                mapPos.PosY = hit.point.y;
                mapPos.PosZ = z;
                mapPosList.Add(mapPos);
            }
            // The list count is both the counter and the result, so the returned list holds
            // exactly num points when num is at least 1.
            if (mapPosList.Count >= num)
                break;
        }
        return mapPosList;
    }

    /// <summary>
    /// 消费人民币
    /// </summary>
    /// <param name="ShopIndex">Shop index.</param>
    /// <param name="BuyItemIndex">Buy item index.</param>
    public static void CostRMB(int ShopIndex , int BuyItemIndex)
    {
        // Only sends the purchase request with the shop index and row; this method changes no
        // local state.
        PK_Buy_MiteVia_SYN cmd = new PK_Buy_MiteVia_SYN();
        cmd.ShopIndex = ShopIndex;
        cmd.BuyItemIndex = BuyItemIndex;
        Global.Send(cmd, true);
    }

    /// <summary>
    /// 购买货币提示
    /// </summary>
    /// <param name="CurText">Current text.</param>
    public static void BuyCur(string CurText,float Time)
    {
        // The shown text stays on screen for Time seconds. The parameter name hides
        // UnityEngine.Time inside this method.
        GameObject BuySucceed = GameObject.Instantiate(Resources.Load("Prefab/UI/UI_BuySucceed")) as GameObject;
        BuySucceed.GetComponent<UI_BuySucceed>().CurLabel.text = CurText;
        GameObject.Destroy(BuySucceed, Time);
    }

	public static void AddPool(GameObject pos,string PathName , string name , int num )
	{
        // The name "0" means no pool is needed, and nothing is created.
        if (name == "0")
            return;
        // Assigning by key replaces any pool already stored under this name.
        GameGlobal.PoolList[name] = FastPoolManager.CreatePool(Resources.Load(PathName + name) as GameObject, true, num, 0);
        FastPool fastpool = GameGlobal.PoolList[name];
		
		fastpool.NotificationType = PoolItemNotificationType.SendMessage;
		GameObject[] instances = new GameObject[num];

		// Prewarms the pool: num instances are created under pos and renamed to the plain name, so
		// they don't carry the "(Clone)" suffix.
		for (int i=0;i<num; i++)
		{
            instances[i] = fastpool.FastInstantiate(pos.transform);
            instances[i].name = name;

		}
			
        // Each instance is passed straight back to FastDestroy, leaving num objects created ahead
        // of time for later FastInstantiate calls.
        for (int i = 0; i < num; i++)
            fastpool.FastDestroy(instances[i]);
	}

    public static Texture2D GetTexture2D(string strPhoto)
    {

        // An empty string returns this 1x1 texture untouched, so callers always get a texture,
        // never null.
        Texture2D texture2D = new Texture2D(1, 1);
        if (strPhoto == string.Empty)
            return texture2D;
        
        // strPhoto is JSON text; Newtonsoft reads a byte[] from a base64 string, so the value is a
        // quoted base64 string of compressed bytes.
        byte[] bytePhoto = JsonConvert.DeserializeObject<byte[]>(strPhoto);
        
        // The bytes are decompressed before LoadImage, so the stored data must have been
        // compressed with the matching CompressHelper scheme.
        byte[] byteComPhoto = CompressHelper.DecompressBytes(bytePhoto);
        
        
        // LoadImage decodes PNG or JPG data and resizes the texture to the image, replacing the
        // 1x1 size.
        texture2D.LoadImage(byteComPhoto);

        return texture2D;
    }

    /// <summary>
    /// Returns the AudioSource on the object named "Sound", or null when no such active object
    /// exists.
    /// </summary>
    public static AudioSource GetGameObject()
    {
        GameObject go = GameObject.Find("Sound");
        if (go != null)
            return go.GetComponent<AudioSource>();
        return null;
    }

    /// <summary>
    /// 开启GPS功能
    /// </summary>
    public static void StartGPS()
    {
        // If the user hasn't enabled location services, nothing starts.
        if (!Input.location.isEnabledByUser)
            return;
        // Input.location.Start doesn't wait for a fix; callers have to watch Input.location.status
        // until it reports Running.
        Input.location.Start();
    }

    #region 统计
    /// <summary>
    /// 统计数据
    /// </summary>
    /// <param name="EventList">Event list.</param>
    public static void AnalyticsEvent(Dictionary<string, int> EventList)
    {
        // An empty event list sends nothing.
        if (EventList.Count == 0)
            return;
        PK_AnalyticsEvent_CMD cmd = new PK_AnalyticsEvent_CMD();
        // The game name joins Global.GameType and the SDK channel id with "_", so each channel's
        // counts are reported under their own name.
        cmd.GameName = Global.GameType + "_" + anysdk.AnySDK.getInstance().getChannelId();
        cmd.EventList = EventList;
        Global.Send(cmd, false);
    }
    #endregion

    /// <summary>
    /// source原图片资源
    /// targetWidth 目标大小宽
    /// targetHeight 目标大小高
    /// </summary>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // A null source gives null rather than an empty texture.
        if (source == null)
            return null;
        // No mipmaps, and the source's format is kept. GetPixelBilinear below needs the source
        // texture to be readable.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);

        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                // Samples at normalized coordinates. For example, a target 4 pixels wide samples u
                // = 0, 0.25, 0.5 and 0.75, and the source is filtered between pixels.
                Color newColor = source.GetPixelBilinear((float)j / result.width, (float)i / result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        // SetPixel only changes the CPU copy; Apply uploads the pixels so the texture shows them.
        result.Apply();
        return result;
    }

    /// <summary>
    /// 获取time的差距
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="time">Time.</param>
    public static string GetTimeStr(DateTime time)
    {
        string returnStr = string.Empty;
        // DateTime.MinValue converted to local time is the value that marks "permanent" (永久), so
        // no time difference is computed for it.
        DateTime minTime=DateTime.MinValue.ToLocalTime();
        if (time == minTime)
        { 
            returnStr = "永久".ToString();
            return returnStr;
        }

        // Math.Abs below makes past and future times read the same, so both elapsed and remaining
        // time come out positive.
        TimeSpan ts = DateTime.Now.Subtract(time);
        float currDay = Math.Abs((float)ts.TotalDays);
        int currIDay = Math.Abs((int)ts.TotalDays);
        // Keeps only the fraction of a day, turned into whole hours. For example, 1.5 days gives
        // currIDay 1 and currHour 12, which prints "1天12小时".
        currDay = currDay - Math.Abs(currIDay);
        int currHour = (int)(currDay * 24);

        // Under a full day only hours are shown. For example, 0.25 days prints "6小时", and less
        // than an hour prints "0小时".
        if (currIDay >= 1)
        {
            returnStr = currIDay + "天" + currHour + "小时";
        }
        else
        {
            returnStr = currHour + "小时";
        }
            
        return returnStr;
    }
    #endregion

    /// <summary>
    /// The text, button labels and callback go into static fields before the panel is created. A
    /// second OpenConfirm before the first is answered overwrites the first one's values.
    /// </summary>
    public static void OpenConfirm(string txt, ConfirmFunc func, string YesTxt, string NoTxt)
    {
        GameGlobal.ConfirmTxt = txt;
        GameGlobal.YesButtonTxt = YesTxt;
        GameGlobal.NoButtonTxt = NoTxt;
        GameGlobal.CurConfirmFunc = func;
        GameObject Obj = GameObject.Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Confirm", typeof(GameObject))) as GameObject;
        // Removes the 7-character "(Clone)" suffix, so the panel is named "UI_Confirm" like its
        // prefab.
        Obj.name = Obj.name.Substring(0, Obj.name.Length - 7);
    }
}
