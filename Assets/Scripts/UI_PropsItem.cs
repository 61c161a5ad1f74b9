using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Common;
using FPS;
using Newtonsoft.Json;

/// <summary>
/// Team lobby (wait room). PlayerInfo holds one entry per member as the network handlers add
/// them (keys IsHero, ActorID, IsMaster and, for the others, UserID, PlayerName, PlayerInfo);
/// UpdatePlayer shows them in the slots. The master picks the map and starts once every member
/// is ready; a member readies with the button, or by itself when PrepareTime runs out.
/// </summary>
public class UI_PropsItem : MonoBehaviour
{
    public List<Dictionary<string, string>> PlayerInfo = new List<Dictionary<string, string>>();
    public List<UI_OtherPlayerItem> OtherPlayerItemList = new List<UI_OtherPlayerItem>();
    public UILabel ButtonLabel;
    /// <summary> Map button; LevelToLoad holds the chosen map scene. </summary>
    public NGUIButtonScenes MapNameLabel;
    /// <summary> Map preview; ActivateList lists the map scenes in order. </summary>
    public UIToggledObjects UICameraTarget;
    /// <summary> Quick skill icons, one per quick slot. </summary>
    public List<GameObject> EquipSkilllist = new List<GameObject>();

    public bool IsPrepare = false;
    public float PrepareTime = 10f;
    public int MapIndex = 0;

    void Start()
    {
        UpdateMap();
        UpdateSkill();
        UpdateIsMaster();
    }

    void Update()
    {
        if (WebSocketClient.IsMaster || IsPrepare)
            return;
        PrepareTime -= Time.deltaTime;
        ButtonLabel.text = "准备" + (int)PrepareTime;
        if (PrepareTime <= 0)
        {
            SetPrepare(true);
        }
    }

    /// <summary> 更新玩家 </summary>
    public void UpdatePlayer()
    {
        // ChangeMahster refreshes with this alone: a new master's button starts.
        if (WebSocketClient.IsMaster)
            ButtonLabel.text = "开始";
        for (int i = 0; i < OtherPlayerItemList.Count; i++)
        {
            UI_OtherPlayerItem item = OtherPlayerItemList[i];
            item.ResetUI();
            if (i >= PlayerInfo.Count)
                continue;
            Dictionary<string, string> info = PlayerInfo[i];
            int machineDefID;
            if (bool.Parse(info["IsHero"]))
            {
                item.UseID = Hero.playerData._id;
                item.Name.text = Hero.playerData.PlayerName;
                machineDefID = Hero.playerData.UseMachineDefID;
                item.UpdateIsPrepare(IsPrepare);
            }
            else
            {
                item.UseID = int.Parse(info["UserID"]);
                item.Name.text = info["PlayerName"];
                machineDefID = JsonConvert.DeserializeObject<PlayerData_Send>(info["PlayerInfo"]).UseMachineData.MachineDefID;
                item.UpdateIsPrepare(GameGlobal.IsPrepare.ContainsKey(item.UseID) && GameGlobal.IsPrepare[item.UseID]);
                // Only the master may remove another member.
                item.DelOtherPlayer.SetActive(WebSocketClient.IsMaster);
            }
            item.ActorID = int.Parse(info["ActorID"]);
            item.AddOtherPlayer.SetActive(false);
            if (MachineParser.MachineDefInfos.ContainsKey(machineDefID))
            {
                GameObject model = Instantiate(Resources.Load(MachineParser.MachineDefInfos[machineDefID].PrefabName)) as GameObject;
                Helper.Bind(item.OtherPlayerTransfrom.transform, model, false);
            }
        }
    }

    /// <summary> 更新房主 </summary>
    public void UpdateIsMaster()
    {
        if (WebSocketClient.IsMaster)
        {
            ButtonLabel.text = "开始";
        }
        else
        {
            ButtonLabel.text = IsPrepare ? "取消准备" : "准备" + (int)PrepareTime;
        }
        UpdatePlayer();
    }

    /// <summary> 更新地图 (MapIndex picks the map scene) </summary>
    public void UpdateMap()
    {
        List<string> maps = UICameraTarget.ActivateList;
        if (MapIndex < 0 || MapIndex >= maps.Count)
            return;
        GameGlobal.MapName = maps[MapIndex];
        GameGlobal.MapIndex = MapIndex;
        MapNameLabel.LevelToLoad = GameGlobal.MapName;
    }

    /// <summary> The master steps the map by step and tells the members. </summary>
    public void ChangeMap(int step)
    {
        if (!WebSocketClient.IsMaster)
            return;
        int count = UICameraTarget.ActivateList.Count;
        if (count == 0)
            return;
        MapIndex = ((MapIndex + step) % count + count) % count;
        UpdateMap();
        PK_FPS_Global_CMD pg = new PK_FPS_Global_CMD();
        pg.data["Event"] = "UpdateMap";
        pg.data["MapName"] = GameGlobal.MapName;
        pg.data["MapIndex"] = MapIndex.ToString();
        WebSocketClient.SendByte(pg);
    }

    /// <summary> 更新快捷技能 </summary>
    public void UpdateSkill()
    {
        for (int i = 0; i < Hero.playerData.QuickSkillBag.Count && i < EquipSkilllist.Count; i++)
        {
            EquipSkilllist[i].GetComponent<UITexture>().mainTexture = null;
            int index = Hero.playerData.QuickSkillBag[i];
            if (index == -1 || index >= Hero.playerData.SkillBag.items.Count)
                continue;
            int SkillDefID = Hero.playerData.SkillBag.items[index].DefId;
            if (!SkillParser.SkillDefInfos.ContainsKey(SkillDefID))
                continue;
            GameGlobal.SetItemIcon(EquipSkilllist[i], SkillParser.SkillDefInfos[SkillDefID].ImageName);
        }
    }

    /// <summary> New skills arrived: the open skill list and the quick icons are rebuilt. </summary>
    public void CreateSkill()
    {
        UI_Skill ui_skill = FindObjectOfType<UI_Skill>();
        if (ui_skill != null)
        {
            ui_skill.UISkill();
        }
        UpdateSkill();
    }

    /// <summary> 按钮: 房主开始, 其他玩家准备/取消准备 </summary>
    public void Button()
    {
        if (!WebSocketClient.IsMaster)
        {
            SetPrepare(!IsPrepare);
            return;
        }
        foreach (Dictionary<string, string> info in PlayerInfo)
        {
            if (bool.Parse(info["IsHero"]))
                continue;
            int userID = int.Parse(info["UserID"]);
            if (!GameGlobal.IsPrepare.ContainsKey(userID) || !GameGlobal.IsPrepare[userID])
            {
                GameGlobal.BuyCur("还有玩家没有准备", 0.5f);
                return;
            }
        }
        GameGlobal.SceneName = "MiteVia_OnLinePVP_Team";
        GameGlobal.LoadLevel(GameGlobal.MapName);
    }

    void SetPrepare(bool prepare)
    {
        IsPrepare = prepare;
        PrepareTime = 10f;
        PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
        gm.data["Event"] = "IsPrepare";
        gm.data["Prepare"] = (prepare ? 1 : 0).ToString();
        gm.data["UseId"] = Hero.playerData._id.ToString();
        WebSocketClient.SendByte(gm);
        UpdateIsMaster();
    }

    /// <summary> 离开房间 </summary>
    public void Close()
    {
        WebSocketClient.LeaveRoom();
        PlayerInfo.Clear();
        GameGlobal.IsPrepare.Clear();
        Destroy(gameObject);
    }
}
