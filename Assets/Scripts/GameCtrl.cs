using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;
using MiteVia;
using FPS;
using Common.Collision;
using Common.Collision.QuadTree;
using System;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityEngine.Networking;
using Network;

public class GameCtrl : MonoBehaviour
{
    public bool IsNewPlayerTeachInfo = false;//是否是新手教学
    float OnLineTime = 0;
    float OnLineMaxTime = 60;//设置最大化保持在线

    float DisconectedTime = 0;//是否断线
    float DisconectedTimeMax = 5;//设置最大化掉线等

    float UpdateGPS_Time = 0;
    float UpdateGPS_MaxTime = 15;

    AudioClip clip;//麦克风

    byte[] recordData;           //播放器录放器的数据
    AudioSource aud;             //播放器
    string[] micArray;           //麦克风
    public const int SamplingRate = 8000; //采样率
    private string SoundStr = string.Empty;
    private void Awake()
    {
        GameGlobal.IsNewPlayerTeachInfo = IsNewPlayerTeachInfo;
        switch (GameGlobal.SceneName)
        {
            case "Login":
                if (Hero.playerData._id == 0)
                {
                    BuglyAgent.ConfigDebugMode (false);
                    BuglyAgent.ConfigDefault ("Bugly", null, "MiteVia", 0);
                    BuglyAgent.ConfigAutoQuitApplication (false);
                    BuglyAgent.InitWithAppId ("YOUR_BUGLY_APP_ID");
                    BuglyAgent.EnableExceptionHandler ();
                }
                GameGlobal.IsStartCoroutine = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.Delobj("UI_Loading");
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Application.targetFrameRate = 30;

                Handheld.PlayFullScreenMovie("YQ_LOGO.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
                Handheld.PlayFullScreenMovie("Hammer_LOGO.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
                ConfigParser.LoadAll();
                GameGlobal.Music = UI_Settings.GetBool("Music");
                GameGlobal.Sound = UI_Settings.GetBool("Sound");
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                GameGlobal.GameCtrlObj = this;
                GameGlobal.StartGPS();
                if(Input.location.status != LocationServiceStatus.Failed)
                {
                    Debug.Log("lat:" + Input.location.lastData.latitude);
                    Debug.Log("lng:" + Input.location.lastData.longitude);
                }
                break;
            case "City":
                GameGlobal.CheckTeach(8);
                GameGlobal.CheckTeach(15);
                GameGlobal.GetUseAddBallStr();
                WebSocketClient.IsMaster = false;
                GameGlobal.IsStartCoroutine = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.Delobj("UI_Loading");
                GameGlobal.BattleDefID = 0;
                GameGlobal.MoveDataList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                GameGlobal.IsFinish = false;
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                GameGlobal.GameCtrlObj = this;
                GameGlobal.TeamList.Clear();
                break;
            case "Battle":
                GameGlobal.GetUseAddBallStr();
                GameGlobal.IsStartCoroutine = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.Delobj("UI_Loading");
                GameGlobal.MoveDataList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                GameGlobal.GameCtrlObj = this;
                GameGlobal.TeamList.Clear();
                break;
            case "PVE":
                GameGlobal.GetUseAddBallStr();
                GameGlobal.IsStartCoroutine = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.Delobj("UI_Loading");
                GameGlobal.EatItemNum = 0;
                GameGlobal.EatPlayerNum = 0;
                GameGlobal.EatBallsNum = 0;
                GameGlobal.UseSplitNum = 0;
                GameGlobal.UseSkillList.Clear();
                WebSocketClient.IsEnd = true;
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                GameGlobal.SKillJoystick = GameObject.Find("Skill_Joystick").gameObject;
                if (IsNewPlayerTeachInfo)
                {
                    Hero.playerData.SkillBag.AddSkill(40001);
                    Hero.playerData.QuickSkillBag[0] = 0;
                    //新手教学
                    GameObject obj = Resources.Load("TriggerBall") as GameObject;
                    GameGlobal.CreateObj_NewPlayerTeach(obj, 1000);
                    GameGlobal.Joystick = GameObject.Find("Joystick").gameObject;
                    obj = Resources.Load("Item") as GameObject;
                    GameGlobal.CreateObj_NewPlayerTeach(obj, 100);
                }
                GameGlobal.CheckTeach(1);
                GameGlobal.GameCtrlObj = this;
                GameGlobal.TeamList.Clear();
                break;
            case "PVP":
                GameGlobal.GetUseAddBallStr();
                GameGlobal.IsStartCoroutine = false;
                WebSocketClient.IsMaster = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.MoveDataList.Clear();
                GameGlobal.TeamList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                GameGlobal.Joystick = GameObject.Find("Joystick").gameObject;
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(false);
                }
                GameGlobal.SKillJoystick = GameObject.Find("Skill_Joystick").gameObject;
                GameGlobal.Delobj("UI_Link");
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                WebSocketClient.IsEnd = true;
                GameGlobal.GameCtrlObj = this;
                PK_FPS_JoinRoomRand_CMD pk = new PK_FPS_JoinRoomRand_CMD();
                pk.roomData.roomType = GameGlobal.roomtype;
                pk.PlayerName = GameGlobal.PlayerName;
                pk.roomData.IsItem = GameGlobal.IsItem;
                pk.roomData.MapName = GameGlobal.MapName;
                pk.roomData.RoomCreateType = "MiteVia";
                pk.roomData.ShowName = GameGlobal.RoomName;
                pk.roomData.Password = GameGlobal.RoomPassword;
                PlayerData_Send ps = new PlayerData_Send();
                ps._id = Hero.playerData._id;
                ps.SkillBag = Hero.playerData.SkillBag;
                ps.QuickSkillBag = Hero.playerData.QuickSkillBag;
                ps.UseMachineData.Copy(Hero.playerData.MachineDataList[Hero.playerData.UseMachineDefID]);
                pk.roomData.PlayerInfoStr = JsonConvert.SerializeObject(ps);
                WebSocketClient.Send(pk);
                GameGlobal.Delobj("UI_Link");
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(true);
                }
                break;
            case "MiteVia_OnLinePVP_Team":
                GameGlobal.GetUseAddBallStr();
                GameGlobal.IsStartCoroutine = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.MoveDataList.Clear();
                GameGlobal.TeamList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                GameGlobal.Joystick = GameObject.Find("Joystick").gameObject;
                GameGlobal.SKillJoystick = GameObject.Find("Skill_Joystick").gameObject;
                GameGlobal.Delobj("UI_Link");
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                WebSocketClient.IsEnd = true;
                GameGlobal.GameCtrlObj = this;
                if(WebSocketClient.JoinRoomID == -1)
                {
                    GameGlobal.MoveDataList.Clear();
                    GameGlobal.OtherPlayerList.Clear();
                    GameGlobal.curPlayerObj = null;
                    PK_FPS_JoinRoomRand_CMD pk1 = new PK_FPS_JoinRoomRand_CMD();
                    List<int> IDList = new List<int>();
                    IDList.Add(Hero.playerData._id);
                    pk1.roomData.roomType = GameGlobal.roomtype;
                    pk1.roomData.IsItem = GameGlobal.IsItem;
                    pk1.roomData.MapName = GameGlobal.MapName;
                    pk1.roomData.RoomCreateType = "MiteVia_OnLinePVP_Team";
                    pk1.data["UserID_List"] = JsonConvert.SerializeObject(IDList);
                    WebSocketClient.Send(pk1);
                }
                else
                {
                    //玩家进入联机模式
                    PK_FPS_BattleEnter_SYN pk1 = new PK_FPS_BattleEnter_SYN();
                    pk1.EnterMapID = WebSocketClient.JoinRoomID;
                    pk1.userID = Hero.playerData._id;
                    PlayerData_Send ps2 = new PlayerData_Send();
                    ps2._id = Hero.playerData._id;
                    ps2.SkillBag = Hero.playerData.SkillBag;
                    ps2.QuickSkillBag = Hero.playerData.QuickSkillBag;
                    ps2.UseMachineData.Copy(Hero.playerData.MachineDataList[Hero.playerData.UseMachineDefID]);
                    pk1.roomData.PlayerInfoStr = JsonConvert.SerializeObject(ps2);
                    WebSocketClient.Send(pk1);
                }
                GameGlobal.Delobj("UI_Link");
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(true);
                }
                break;
            case "MiteVia_OnLinePVE":
                GameGlobal.GetUseAddBallStr();
                GameGlobal.IsStartCoroutine = false;
                WebSocketClient.IsMaster = false;
                GameGlobal.GameCtrlObj = this.gameObject.GetComponent<GameCtrl>();
                GameGlobal.MoveDataList.Clear();
                GameGlobal.TeamList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                GameGlobal.Joystick = GameObject.Find("Joystick").gameObject;
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(false);
                }
                GameGlobal.SKillJoystick = GameObject.Find("Skill_Joystick").gameObject;
                GameGlobal.Delobj("UI_Link");
                GameGlobal.ScenesAudioSound = GameGlobal.GetGameObject();
                GameGlobal.ScenesAudioSound.clip = Resources.Load("Prefab/Sound/BG_boss") as AudioClip;
                GameGlobal.ScenesAudioSound.Play();
                GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
                WebSocketClient.IsEnd = true;
                GameGlobal.GameCtrlObj = this;
                PK_FPS_JoinRoomRand_CMD pk2 = new PK_FPS_JoinRoomRand_CMD();
                pk2.roomData.roomType = GameGlobal.roomtype;
                pk2.PlayerName = GameGlobal.PlayerName;
                pk2.roomData.IsItem = GameGlobal.IsItem;
                pk2.roomData.MapName = GameGlobal.MapName;
                pk2.roomData.RoomCreateType = "MiteVia_OnLinePVE_Chinese";
                PlayerData_Send ps1 = new PlayerData_Send();
                ps1._id = Hero.playerData._id;
                ps1.SkillBag = Hero.playerData.SkillBag;
                ps1.QuickSkillBag = Hero.playerData.QuickSkillBag;
                ps1.UseMachineData.Copy(Hero.playerData.MachineDataList[Hero.playerData.UseMachineDefID]);
                pk2.roomData.PlayerInfoStr = JsonConvert.SerializeObject(ps1);
                WebSocketClient.Send(pk2);
                GameGlobal.Delobj("UI_Link");
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(true);
                }
                break;
            default:
                break;
        }
    }
    // Use this for initialization
    void Start()
    {
        if (Hero.playerData._id == 0)
        {
            Global.LoadConfig();
            MiteVia.GlobalFunc.RegPacket();
            Game_RecvState.RegRecvFuncs();
            FPS.GlobalFunc.RegPacket();
            WebSocketClient.RegRecvFuncs();
        }
        switch (GameGlobal.SceneName)
        {
            case "Login":
                if (GameObject.FindObjectOfType<GameDestroy>() == null)
                {
                    GameObject.Instantiate(Resources.Load("GameDestroy"));
                }
                break;
            case "City":
                WebSocketClient.InitWebSocket();
                int day = DateTime.Now.Day - 1;
                if (Hero.playerData.signData.SignList[day] == 0)
                {
                    if (Hero.playerData.NewPlayerTeachID == 200)
                    {
                        GameGlobal.OpenInterface("UI_Sign");
                    }
                }
                break;
            case "PVE":
                GameGlobal.InitMicrophone();

                if (Hero.playerData._id == 0)
                {
                    return;
                }
                Hero.playerData.SkillBag.SkillPoint = 0;
                if (BattleParser.BattleDefInfos.ContainsKey(GameGlobal.BattleDefID))
                {
                    BattleDef BD = BattleParser.BattleDefInfos[GameGlobal.BattleDefID];
                    GameGlobal.OneRoundTime = BD.CostTime;

                    UnityEngine.Object.Instantiate(Resources.Load(GameGlobal.GameBattlePath + BD.CreatePrefabName));
                }
                break;
            case "PVP":
                GameGlobal.InitMicrophone();
                break;
            case "MiteVia_OnLinePVP_Team":
                GameGlobal.InitMicrophone();

                break;
            case "MiteVia_OnLinePVE":
                GameGlobal.InitMicrophone();

                break;
            default:
                break;
        }
    }

    public void Send(string sendString)
    {
        Global.Config.ServerIp = Global.Config.Download_IP;
        if (PlayerPrefs.HasKey("serverIndex"))
        {
            int serverIndex = PlayerPrefs.GetInt("serverIndex");
            if (serverIndex != -1 && serverIndex < ServerListParser.ServerListDefInfos.Count)
            {
                ServerListDef SLD = ServerListParser.ServerListDefInfos[serverIndex];
                Global.Config.ServerIp = SLD.LinkIP;
            }
            else
            {
                Global.Config.ServerIp = Global.Config.Download_IP;
            }
        }

        StartCoroutine(GetText(CompressHelper.CompressString(sendString)));
    }

    IEnumerator GetText(byte[] sendByte)
    {
        string path = "http://" + Global.Config.ServerIp + ":10000/WebRecv/";
        UnityWebRequest www = UnityWebRequest.Put(path, sendByte);
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log(www.error);
        }
        else
        {
            RecvFunc(www.downloadHandler.text, sendByte);//发送的数据，处理返回值
        }
        www.Dispose();
    }

    void RecvFunc(string retString, byte[] sendByte)
    {
        string LogStr = retString.Length + "----";
        if (!string.IsNullOrEmpty(retString))
        {
            byte[] bs = JsonConvert.DeserializeObject<byte[]>(retString);

            retString = CompressHelper.DecompressString(bs);
            List<PK_JsonPack> pkList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PK_JsonPack>>(retString);


            if (pkList.Count > 0)
            {
                foreach (PK_JsonPack pk in pkList)
                {
                    LogStr += (PacketType)pk.type + ",";
                    MiteVia.GlobalFunc.ErrorStr = "";
                    Game_RecvState.OnRecvPacket(pk);
                    if (MiteVia.GlobalFunc.ErrorStr != "")
                    {
                        Debug.Log(MiteVia.GlobalFunc.ErrorStr);
                    }
                }

                LogStr = LogStr.TrimEnd(',');
                Debug.Log(LogStr);
            }
        }
        else
        {
            retString = CompressHelper.DecompressString(sendByte);

            PK_JsonPack pk = Newtonsoft.Json.JsonConvert.DeserializeObject<PK_JsonPack>(retString);
            LogStr += (PacketType)pk.type;

            Debug.Log(LogStr);
        }



    }

    // Update is called once per frame

    void Update()
    {
        if (GameGlobal.SceneName == "PVP" || GameGlobal.SceneName == "MiteVia_OnLinePVE" || GameGlobal.SceneName == "MiteVia_OnLinePVP_Team")
        {
            if (WebSocketClient.IsCanConecting)
            {
                DisconectedTime += Time.deltaTime;
                if (DisconectedTime >= DisconectedTimeMax)
                {
                    WebSocketClient.CheckOpen();
                    DisconectedTime = 0;
                }
            }
        }
        switch (GameGlobal.SceneName)
        {
            case "City":
                OnLineTime += Time.deltaTime;
                if (OnLineTime >= OnLineMaxTime)
                {
                    PK_SetOnLineState_MiteVia_CMD cmd = new PK_SetOnLineState_MiteVia_CMD();
                    Global.Send(cmd, true);
                    OnLineTime = 0;
                }

                UpdateGPS_Time -= Time.deltaTime;
                if (UpdateGPS_Time <= 0)
                {
                    float lat = Input.location.lastData.latitude;
                    float lng = Input.location.lastData.longitude;
                    if (lat == 0 && lng == 0)
                    {
                        return;
                    }
                    PK_FPS_Global_CMD PK = new PK_FPS_Global_CMD();
                    PK.data["Event"] = "UpdateGPS";
                    PK.data["lat"] = lat + "";
                    PK.data["lng"] = lng + "";
                    
                    WebSocketClient.Send(PK);
                    UpdateGPS_Time = UpdateGPS_MaxTime;
                }
                break;
            case "MiteVia_OnLinePVP_Team":
                if (Input.GetKeyDown(KeyCode.J))
                {
                    OnRecording(true, 2);
                }
                if (Input.GetKeyUp(KeyCode.J))
                {
                    SendVideoChat(OnRecording(false, 2));
                }
                if (Input.GetKeyDown(KeyCode.P))
                {
                    Split();
                }
                if (Input.GetKeyDown(KeyCode.O))
                {
                    AddBall();
                }
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    GameObject.Find("Item1").GetComponent<UI_ItemUse>().UseItem();
                }
                break;
            case "PVE":
                if (Input.GetKeyDown(KeyCode.J))
                {
                    OnRecording(true, 2);
                }
                if (Input.GetKeyUp(KeyCode.J))
                {
                    SendVideoChat(OnRecording(false, 2));
                }
                if (Input.GetKeyDown(KeyCode.P))
                {
                    Split();
                }
                if (Input.GetKeyDown(KeyCode.O))
                {
                    AddBall();
                }
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    GameObject.Find("Item1").GetComponent<UI_ItemUse>().UseItem();
                }
                break;
            case "PVP":
                if (Input.GetKeyDown(KeyCode.J))
                {
                    OnRecording(true, 2);
                }
                if (Input.GetKeyUp(KeyCode.J))
                {
                    SendVideoChat(OnRecording(false, 2));
                }
                if (Input.GetKeyDown(KeyCode.P))
                {
                    Split();
                }
                if(Input.GetKeyDown(KeyCode.O))
                {
                    AddBall();
                }
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    GameObject.Find("Item1").GetComponent<UI_ItemUse>().UseItem();
                }
                break;
            case "MiteVia_OnLinePVE":
                if (Input.GetKeyDown(KeyCode.J))
                {
                    OnRecording(true, 2);
                }
                if (Input.GetKeyUp(KeyCode.J))
                {
                    SendVideoChat(OnRecording(false, 2));
                }
                if (Input.GetKeyDown(KeyCode.P))
                {
                    Split();
                }
                if (Input.GetKeyDown(KeyCode.O))
                {
                    AddBall();
                }
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    GameObject.Find("Item1").GetComponent<UI_ItemUse>().UseItem();
                }

                break;
            default:
                break;
        }
    }

    public void Split()
    {
        if(GameGlobal.IsItem)
        {
            return;
        }
        HeroCtrl[] HeroCtrlList = FindObjectsOfType<HeroCtrl>();
        foreach (HeroCtrl heroCtrl in HeroCtrlList)
        {
            heroCtrl.Split();
        }
    }


    public void AddBall()
    {
        HeroCtrl[] HeroCtrlList = FindObjectsOfType<HeroCtrl>();
        foreach (HeroCtrl heroCtrl in HeroCtrlList)
        {
            heroCtrl.AddBall();
        }
    }

    /// <summary>
    /// 开启麦克风收集数据
    /// </summary>
    public string OnRecording(bool isStart, int maxSeconds)
    {
        if (isStart)
        {
            //刚刚开始录音的时候，停止一切声音
            GameGlobal.ScenesAudioSound.mute = true;
            aud = GetComponent<AudioSource>();
            //获得麦克风设备
            micArray = Microphone.devices;
            if (micArray.Length == 0)
            {
                Debug.LogError("Microphone.devices is null");
            }
            foreach (string name in Microphone.devices)
            {
                Debug.Log("device name = " + name);
            }
            //没有麦克风则直接返回
            if (micArray.Length == 0)
            {
                Debug.LogError("no mic device");
                return string.Empty;
            }

            //麦克风的结束播放
            #region
            Microphone.End(micArray[0]);
            //选中麦克风设备 麦克风名称 循环播放 clip最长长度 采样频率

            clip = Microphone.Start(micArray[0], false, 60, SamplingRate);

            #endregion
        }
        else
        {
            GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;

            if (micArray.Length == 0)
            {
                Debug.LogError("no mic device");

                return string.Empty;
            }
            int seconds = 0;
            if (clip == null)
            {
                if (Microphone.IsRecording(micArray[0]))
                {
                    Microphone.End(micArray[0]);
                }
                return string.Empty;
            }
            if (Microphone.IsRecording(micArray[0]))
            {

                int pos = Microphone.GetPosition(micArray[0]);
                Microphone.End(micArray[0]);
                if (pos < SamplingRate)
                {
                    Debug.Log("seconds:" + seconds);
                    return string.Empty;
                }
                else
                {
                    seconds = pos / SamplingRate + 1;
                    if (seconds > maxSeconds)
                    {
                        seconds = maxSeconds;
                    }
                }
            }
            Debug.Log("seconds:" + seconds);
            int length = seconds * SamplingRate * clip.channels;
            float[] samples = new float[length];


            clip.GetData(samples, 0);

            StartCoroutine(RecordingEnd(samples));
            return SoundStr;
        }

        return string.Empty;
    }
    IEnumerator RecordingEnd(float[] TempSamples)
    {
        string retString = Newtonsoft.Json.JsonConvert.SerializeObject(TempSamples);
        byte[] data = CompressHelper.CompressString(retString);

        SoundStr = Newtonsoft.Json.JsonConvert.SerializeObject(data);
        yield return 0;


    }

    /// <summary>
    /// 把录好的语音发给房间里的其他玩家
    /// </summary>
    void SendVideoChat(string CompressStr)
    {
        if (CompressStr == string.Empty)
        {
            return;
        }
        PK_FPS_VideoChat_CMD p = new PK_FPS_VideoChat_CMD();
        p.CompressStr = CompressStr;
        WebSocketClient.SendByte(p);
    }


    public void Relive(ActorBase HeroActorBase, int ActorID, int TargetActorID)
    {
        StartCoroutine(ReliveDef(HeroActorBase, ActorID, TargetActorID));
    }
    IEnumerator ReliveDef(ActorBase HeroActorBase, int ActorID, int TargetActorID)
    {
        if (GameGlobal.curPlayerObj.GetComponent<Item_Base>() != null)
        {
            DestroyImmediate(GameGlobal.curPlayerObj.GetComponent<Item_Base>());
        }
        HeroActorBase.gameObject.SetActive(false);
        HeroActorBase.gameObject.GetComponent<ActorBase>().NPC_HeadBar.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        Common.MapPos curMapPos = GameGlobal.GetCreatePos(1)[0];
        Vector3 newPos = new Vector3(curMapPos.PosX, curMapPos.PosY, curMapPos.PosZ);
        GameGlobal.CanMove = false;

        if (GameObject.Find("UI_Revive") == null)
        {
            GameObject reviveUI = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Revive") as GameObject);
            reviveUI.name = reviveUI.name.Substring(0, reviveUI.name.Length - 7);
            reviveUI.GetComponent<UI_Revive>().ActorID = ActorID;
            reviveUI.GetComponent<UI_Revive>().TargetActorID = TargetActorID;
            HeroActorBase.transform.position = newPos;
            HeroActorBase.gameObject.GetComponent<ActorBase>().NPC_HeadBar.SetActive(true);
        }
    }

    bool m_Running;

    public void OnApplicationFocus(bool isFocus)
    {
        // SDK层内部控制onResume等方法的调用
        // 游戏只需要将应用切换，resume等方法添加到下面发行版方法中即可
#if UNITY_ANDROID
        anysdk.AnySDKAnalytics.getInstance().startSession();
#endif
    }
    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            #if UNITY_ANDROID
            anysdk.AnySDKAnalytics.getInstance().stopSession();
            #endif
        }

        m_Running = isPause;
    }
}
