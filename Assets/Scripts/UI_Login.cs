/*
 * Drives the login screen. It switches between the login, register and returning-player panels,
 * picks a character machine and a random name, sends the registration request and sets the
 * interface language. The language choice is kept in PlayerPrefs under key "1" (current) and key
 * "2" (the alternative). NewlyLanguage rebuilds one button per stored key, while Chinese and
 * Japanese set GameGlobal.stringType, swap the atlas and refresh every ChangeLabel. Btn_1 and
 * Btn_2 set UseMachineDefID, which Register and GetName both read, so the toggles decide the
 * machine and the name pool.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Network;
using Common;

public class UI_Login : MonoBehaviour
{
    public UIInput Name;
    public GameObject UILogin;
    public GameObject UIRegisTer;
    public Transform UIMachineTransform1;
    public Transform UIMachineTransform2;//当前使用该界面的容器
    public GameObject Effect1;
    public GameObject Effect2;
    public int UseMachineDefID = 1002;
    public GameObject UIIsMaster;
    public UILabel Cue;

    private int Sex;

    /// <summary> 控装备Key </summary>
    private List<int> MachineKey = new List<int>();
    /// <summary> 原物体容器 </summary>
    private Dictionary<int, MachineDef> Machine = new Dictionary<int, MachineDef>();

    public UIAtlas Atlas_Global;                                //动态图集
    public List<UIAtlas> AtlasList = new List<UIAtlas>();      //Altas敌人的List
    public GameObject Language;                                 //语言包
    public UILabel LanguageLabel;
    public UIGrid LanguageGrid;
    //服务器名
    public UILabel serverName;
    public GameObject VersionUI;
    void Awake()
    {
        // Sound settings are read in Awake so they are set before any Start runs.
        GameGlobal.Music = UI_Settings.GetBool("Music");
        GameGlobal.Sound = UI_Settings.GetBool("Sound");
    }
    void Start()
    {
        // Copies the definition keys into a list so AddMachine can take the first and second ones
        // by index.
        Machine = MachineParser.MachineDefInfos;
        foreach(int ele in Machine.Keys)
        {
            MachineKey.Add(ele);
        }
        NewlyLanguage();
    }

    /// <summary> 重置语言包 </summary>
    public void NewlyLanguage()
    {
        NGUITools.DestroyChildren(LanguageGrid.transform);
        if (PlayerPrefs.GetString("serverName") != String.Empty)
        {
            serverName.text = PlayerPrefs.GetString("serverName");
        }
        // Key "1" holds the current language: its button is added and that language is applied. An
        // empty or unknown value adds nothing and keeps the current stringType.
        switch (PlayerPrefs.GetString("1"))
        {
            case "Chinese":
                GameObject ObjC = NGUITools.AddChild(LanguageGrid.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_Language_Chinese") as GameObject);
                EventDelegate.Add(ObjC.GetComponent<UIButton>().onClick, Chinese);
                GameGlobal.stringType = StringInfoType.Chinese;
                ChangeLanguage();
                LanguageLabel.text = "中文";
                break;
            case "Japanese":
                GameObject Obj1 = NGUITools.AddChild(LanguageGrid.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_Language_Japanese") as GameObject);
                EventDelegate.Add(Obj1.GetComponent<UIButton>().onClick, Japanese);
                GameGlobal.stringType = StringInfoType.Japanese;
                ChangeLanguage();
                LanguageLabel.text = "日语";
                break;
        }

        // Key "2" only adds a button for the alternative language. It is written only after a
        // language has already been stored once, so on first run just one button shows.
        switch (PlayerPrefs.GetString("2"))
        {
            case "Chinese":
                GameObject ObjC = NGUITools.AddChild(LanguageGrid.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_Language_Chinese") as GameObject);
                EventDelegate.Add(ObjC.GetComponent<UIButton>().onClick, Chinese);
                break;
            case "Japanese":
                GameObject Obj1 = NGUITools.AddChild(LanguageGrid.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_Language_Japanese") as GameObject);
                EventDelegate.Add(Obj1.GetComponent<UIButton>().onClick, Japanese);
                break;
        }
        LanguageGrid.repositionNow = true;
    }

    /// <summary> 切换语言(中文) </summary>
    public void Chinese()
    {
        GameGlobal.stringType = StringInfoType.Chinese;
        ChangeLanguage();
        LanguageLabel.text = "中文";
        // The first choice records only key "1". Later choices record both keys, with key "2" set
        // to the other language.
        if (PlayerPrefs.GetString("1") == string.Empty)
        {
            PlayerPrefs.SetString("1", "Chinese");
        }
        else
        {
            PlayerPrefs.SetString("1", "Chinese");
            PlayerPrefs.SetString("2", "Japanese");
        }
        CloseLanguage();
    }

    /// <summary> 切换语言(日本语) </summary>
    public void Japanese()
    {
        GameGlobal.stringType = StringInfoType.Japanese;
        ChangeLanguage();
        LanguageLabel.text = "日语";
        if (PlayerPrefs.GetString("1") == string.Empty)
        {
            PlayerPrefs.SetString("1", "Japanese");
        }
        else
        {
            PlayerPrefs.SetString("1", "Japanese");
            PlayerPrefs.SetString("2", "Chinese");
        }
        CloseLanguage();
    }

    /// <summary> 语言包开关(包括Atlas/Labl) </summary>
    private void ChangeLanguage()
    {
        // AtlasList is indexed by the StringInfoType value, so its order must match the enum's
        // values. Every loaded ChangeLabel then re-reads its text.
        Atlas_Global.replacement = AtlasList[(int)GameGlobal.stringType];
        ChangeLabel[] Objs= FindObjectsOfType<ChangeLabel>();
        foreach (ChangeLabel ele in Objs)
        {
            ele.UpdateTextDef();
        }
    }

    /// <summary> 语言包开关(打开面板) </summary>
    public void OpenLanguage()
    {
        Language.SetActive(true);
    }
    /// <summary> 语言包开关(关闭面板) </summary>
    public void CloseLanguage()
    {
        Language.SetActive(false);
    }

    /// <summary>加载装备 </summary>
    public void AddMachine()
    {
        // Requires at least two machine definitions, because indexes 0 and 1 of MachineKey are
        // read directly.
        if (!Machine.ContainsKey(MachineKey[0]))
        {
            return;
        }
        if(!Machine.ContainsKey(MachineKey[1]))
        {
            return;
        }
        // Each prefab named by a definition is instantiated and bound under its own display
        // container.
        GameObject obj = Instantiate(Resources.Load(Machine[MachineKey[0]].PrefabName)) as GameObject;
        Helper.Bind(UIMachineTransform1, obj, false);
        GameObject obj1 = Instantiate(Resources.Load(Machine[MachineKey[1]].PrefabName)) as GameObject;
        Helper.Bind(UIMachineTransform2, obj1, false);
    }


    /// <summary>
    /// 切换到注册界面
    /// </summary>
    public void IsRegister()
    {
        UILogin.SetActive(false);
        UIRegisTer.SetActive(true);
        UIIsMaster.SetActive(false);
        // Pre-fills a name from the pool that matches the currently selected machine.
        GetName();
    }

    /// <summary> 玩家注册 </summary>
    public void Register()
    {
        // UseMachineDefID starts at 1002 and the toggles only set 1001 or 1002, so zero can only
        // come from a value set on the component itself.
        if (UseMachineDefID == 0)                     //当没有传进来ID的时候
        {
            return;
        }
        if (Name.value == string.Empty)             //当名字为空的时候
        {
            Cue.text = "请输入你名字";
            return;
        }

        PK_Reg_MiteVia_SYN Data = new PK_Reg_MiteVia_SYN();
        Data.PlayerName = Name.value;               //设名字为传进来的
        Data.UseMachineDefID = UseMachineDefID;     //使用装备为选择的ID
        // Sent with true, which marks the request as exempt from the send-interval limit.
        Global.Send(Data, true);                    //发送请求
    }

    /// <summary>
    /// 切换到老玩家界面
    /// </summary>
    public void IsMaster()
    {
        UIIsMaster.SetActive(true);
        UIRegisTer.SetActive(false);
        UILogin.SetActive(false);
    }

    public void Btn_1(UIToggle Obj)
    {
        // Only the checked transition changes the selection: Btn_1 picks machine 1001 with Sex 1,
        // and Btn_2 picks machine 1002 with Sex 0.
        if (!Obj.value)
        {
            return;
        }
        Sex = 1;
        UseMachineDefID = 1001;
    }
    public void Btn_2(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        Sex = 0;
        UseMachineDefID = 1002;
    }


    /// <summary> 进入游戏(新手) </summary>
    public void ImNewbie()
    {
        GameGlobal.LoadLevel("City");
    }
    /// <summary> 进入游戏(老手) </summary>
    public void ImMaster()
    {
        PK_NewPlayerTeach_MiteVia_CMD NewPlayer = new PK_NewPlayerTeach_MiteVia_CMD();                //发送下一步信息
        // Sends teaching step 200 to the server and mirrors it in Hero.playerData before loading
        // the City scene.
        NewPlayer.NewPlayerTeachID = 200;
        Global.Send(NewPlayer, false);
        MiteVia.Hero.playerData.NewPlayerTeachID = 200;

        GameGlobal.LoadLevel("City");
    }

    /// <summary>
    /// 获得一个随机的名字
    /// </summary>
    public void GetName()
    {
        //男
        if(UseMachineDefID==1001)
        {
            string RanName=NameRandParser.GetNewName(1);
            Name.value=RanName;
            Name.label.text=RanName;
        }
        //女
        if(UseMachineDefID==1002)
        {
            string RanName=NameRandParser.GetNewName(0);
            Name.value=RanName;
            Name.label.text=RanName;
        }
    }
}
