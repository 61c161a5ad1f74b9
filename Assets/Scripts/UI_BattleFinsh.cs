/*
 * Drives the battle result screen: it fills score rows from the shared GameGlobal player list and
 * sends the player either back to the city or into another match. Start marks the battle finished,
 * clears the joined room id, asks the server for the local player's own info, and fills rows at
 * once only in the PVE scene. AddItem picks the PVE or PVP panel by GameGlobal.SceneName, then
 * calls UpdateItem. NextGame resets shared battle state per scene and either opens the skill
 * picker or points the next-game button at "GoBattle".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_BattleFinsh : MonoBehaviour
{
    public GameObject PveCheckNextGame;
    /// <summary>
    /// NextGame sets this object's CloseAndOpen EventName to "GoBattle" in the three online modes
    /// when GameGlobal.IsItem is false.
    /// </summary>
    public GameObject PvpCheckNextGame;
    public UILabel MyPlayerIndex;
    /// <summary>
    /// Pre-placed result rows, each carrying a UI_BattleFinshItem; UpdateItem fills row i from
    /// GameGlobal.PlayerDataList[i] and destroys rows past the end of that list.
    /// </summary>
    public List<GameObject> ItemList = new List<GameObject>();
    public GameObject Pve, PVP;
    /// <summary>
    /// Shows the local player's score: it is first set from their ShowNum in the list, then,
    /// outside MiteVia_OnLinePVE, overwritten by the BodySize of GameGlobal.curPlayerObj.
    /// </summary>
    public UILabel EatNum;
    public UILabel PVEEatNum;
    public GameObject Item_GetY, Item_GetG, Item_GetLabel;
    public GameObject OnLinePVE;
    public UILabel GetObj;
    private void Start()
    {
        WebSocketClient.JoinRoomID = -1;
        GameGlobal.IsFinish = true;
        // OtherUserID is the local player's own _id, so this requests their own record, with
        // IsShow set to false.
        var cmd = new MiteVia.PK_GetOtherPlayerInfo_MiteVia_CMD();
        cmd.OtherUserID = MiteVia.Hero.playerData._id;
        cmd.IsShow = false;
        Global.Send(cmd, true);
        PVEEatNum.text = GameGlobal.EatBallsNum + "";
        // Rows are filled here only for PVE; for any other scene AddItem has to be called
        // separately before the rows show data.
        if (GameGlobal.SceneName == "PVE")
        {
            AddItem();
        }
    }

    private void Update()
    {

    }
    /// <summary>
    /// 回到城镇
    /// </summary>
    public void ReturnCity()
    {
        if (GameGlobal.Joystick != null)
        {
            GameGlobal.Joystick.SetActive(false);
        }
        // Leaves the network room before the City scene loads.
        WebSocketClient.LeaveRoom();
        GameGlobal.LoadLevel("City");
    }
    /// <summary>
    /// 添加英雄数据
    /// </summary>
    public void AddItem()
    {
        // Each case shows one panel and hides the other: only PVE uses the Pve panel, and the
        // three online modes reuse PVP. PVP and PVE also run tutorial steps 14 and 7, and every
        // case except PVE clears IsNewPlayerTeachInfo. An unknown scene name changes nothing.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
                GameGlobal.CheckTeach(14);
                Pve.SetActive(false);
                PVP.SetActive(true);
                UpdateItem();
                GameGlobal.IsNewPlayerTeachInfo = false;
                break;
            case "MiteVia_OnLinePVP_Team":
                Pve.SetActive(false);
                PVP.SetActive(true);
                UpdateItem();
                GameGlobal.IsNewPlayerTeachInfo = false;
                break;
            case "PVE":
                GameGlobal.CheckTeach(7);
                Pve.SetActive(true);
                PVP.SetActive(false);
                UpdateItem();
                break;
            case "MiteVia_OnLinePVE":
                // Online PVE relabels the score column to read damage dealt; ChangeLabel, when
                // present, is refreshed so its text follows the new value.
                GetObj.text = "造成伤害";
                if (GetObj.GetComponent<ChangeLabel>() != null)
                {
                    GetObj.GetComponent<ChangeLabel>().UpdateText();
                }
                Pve.SetActive(false);
                PVP.SetActive(true);
                UpdateItem();
                GameGlobal.IsNewPlayerTeachInfo = false;
                break;
        }

    }
    public void UpdateItem()
    {
        // With no player list, every row is left untouched, including its label.
        if (GameGlobal.PlayerDataList == null) return;
        for (int i = 0; i < ItemList.Count; i++)
        {
            // Blanks the first UILabel under each row so text from an earlier fill does not
            // remain.
            ItemList[i].GetComponentInChildren<UILabel>().text = " ";
        }
        for (int i = 0; i < ItemList.Count; i++)
        {

            // Example: with 5 rows and 3 players, rows 0 to 2 are filled and rows 3 and 4 are
            // destroyed.
            if (i >= GameGlobal.PlayerDataList.Count)
            {
                Destroy(ItemList[i]);
            }
            else
            {
                ItemList[i].GetComponent<UI_BattleFinshItem>().PlayerName.text = GameGlobal.PlayerDataList[i].PlayerName;
                ItemList[i].GetComponent<UI_BattleFinshItem>().PlayerBodySize.text = GameGlobal.PlayerDataList[i].ShowNum + "";
                ItemList[i].GetComponent<UI_BattleFinshItem>().ID = GameGlobal.PlayerDataList[i]._id;
                ItemList[i].GetComponent<UI_BattleFinshItem>().UpdatItem();
                // The local player is found by _id so their ShowNum goes into EatNum.
                if (GameGlobal.PlayerDataList[i]._id == MiteVia.Hero.playerData._id)
                {
                    EatNum.text = GameGlobal.PlayerDataList[i].ShowNum + "";
                }
            }
        }
        // In MiteVia_OnLinePVE, EatNum keeps the list value. In other scenes it is replaced by the
        // current BodySize, which needs GameGlobal.curPlayerObj to be set. Both branches take the
        // rank from GameGlobal.CurRankNum.
        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            MyPlayerIndex.text = GameGlobal.CurRankNum + "";
        }
        else
        {
            EatNum.text = GameGlobal.curPlayerObj.GetComponent<ActorBase>().BodySize + "";
            MyPlayerIndex.text = GameGlobal.CurRankNum + "";
        }
    }
    public void NextGame()
    {
        if (GameGlobal.Joystick != null)
        {
            GameGlobal.Joystick.SetActive(false);
        }
        // The online modes clear move data, other players and the current player object so the
        // next match starts empty. PVP and online PVE also leave the room, while
        // MiteVia_OnLinePVP_Team stays in it. All three set IsMaster to true. With IsItem set, the
        // UI_Skill prefab opens with only its first play button active.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
                WebSocketClient.LeaveRoom();
                WebSocketClient.IsMaster = true;
                GameGlobal.MoveDataList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                if (GameGlobal.IsItem)
                {
                    var item = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Skill") as GameObject);
                    // Strips the 7-character "(Clone)" suffix that Unity adds to instantiated
                    // object names.
                    item.name = item.name.Substring(0, item.name.Length - 7);
                    item.GetComponent<UI_Skill>().PlayButton_1.SetActive(true);
                    item.GetComponent<UI_Skill>().PlayButton_2.SetActive(false);
                }
                else
                {
                    PvpCheckNextGame.GetComponent<CloseAndOpen>().EventName = "GoBattle";
                }
                break;
            case "MiteVia_OnLinePVP_Team":
                GameGlobal.MoveDataList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                if (GameGlobal.IsItem)
                {
                    WebSocketClient.IsMaster = true;
                    var item = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Skill") as GameObject);
                    item.name = item.name.Substring(0, item.name.Length - 7);
                    item.GetComponent<UI_Skill>().PlayButton_1.SetActive(true);
                    item.GetComponent<UI_Skill>().PlayButton_2.SetActive(false);
                }
                else
                {
                    WebSocketClient.IsMaster = true;
                    PvpCheckNextGame.GetComponent<CloseAndOpen>().EventName = "GoBattle";
                }
                break;
            case "MiteVia_OnLinePVE":
                WebSocketClient.LeaveRoom();
                WebSocketClient.IsMaster = true;
                GameGlobal.MoveDataList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                if (GameGlobal.IsItem)
                {
                    var item = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Skill") as GameObject);
                    item.name = item.name.Substring(0, item.name.Length - 7);
                    item.GetComponent<UI_Skill>().PlayButton_1.SetActive(true);
                    item.GetComponent<UI_Skill>().PlayButton_2.SetActive(false);
                }
                else
                {
                    PvpCheckNextGame.GetComponent<CloseAndOpen>().EventName = "GoBattle";
                }
                break;
            case "PVE":
                // PVE replays a stage only if it exists in the battle definitions and is either
                // unlocked or already finished; otherwise the button does nothing.
                if (!MiteVia.BattleParser.BattleDefInfos.ContainsKey(GameGlobal.BattleDefID)) return;
                if (!MiteVia.Hero.playerData.battleData.CanAttackBattleIDList.Contains(GameGlobal.BattleDefID)
                    && !MiteVia.Hero.playerData.battleData.BattleFinishList.ContainsKey(GameGlobal.BattleDefID))
                    return;
                var BattleDef = MiteVia.BattleParser.BattleDefInfos[GameGlobal.BattleDefID];
                // The stage's own IsItem flag, not GameGlobal.IsItem, decides whether the skill
                // picker opens or the stage map loads directly.
                if (BattleDef.IsItem)
                {
                    var item = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Skill") as GameObject);
                    item.name = item.name.Substring(0, item.name.Length - 7);
                    item.GetComponent<UI_Skill>().PlayButton_1.SetActive(true);
                    item.GetComponent<UI_Skill>().PlayButton_2.SetActive(false);
                }
                else
                {
                    GameGlobal.SceneName = "PVE";
                    GameGlobal.LoadLevel(BattleDef.MapName);
                }
                break;
        }
    }
    public void OnLinePVEBtn()
    {
        // Only hides the online PVE panel; there is no scene change or network call.
        OnLinePVE.SetActive(false);
    }
}
