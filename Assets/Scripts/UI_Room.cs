/*
 * Start asks the server for the "MiteVia_WaitRoom" list. UpdateRoomList, whenever called, rebuilds
 * one clickable row per entry of GameGlobal.RoomDataList. A click calls JoinRoom with that row's
 * index; JoinRoom checks room fullness and password against the list as it then stands, sends
 * PK_FPS_BattleEnter_SYN, records the room id and type in globals, and destroys the panel.
 */
using UnityEngine;
using FPS;
using MiteVia;
using Common;
using Newtonsoft.Json;

/// <summary>
/// Room list of the arena lobby: asks the server for the wait rooms, lists GameGlobal.RoomDataList
/// and joins the chosen room (with the typed password when the room has one).
/// </summary>
public class UI_Room : MonoBehaviour
{
    public UIGrid Grid;
    /// <summary> Row prefab: a button with a label. </summary>
    public UIButton Item;
    public UIInput Password;

    void Start()
    {
        WebSocketClient.Send(new PK_FPS_BattleGetList_SYN() { RoomCreateType = "MiteVia_WaitRoom" });
    }

    /// <summary> 更新房间列表 </summary>
    public void UpdateRoomList()
    {
        // Old rows go first, so repeated calls never stack rows. With a null list the grid is
        // simply left empty.
        NGUITools.DestroyChildren(Grid.transform);
        if (GameGlobal.RoomDataList == null)
            return;
        for (int i = 0; i < GameGlobal.RoomDataList.Count; i++)
        {
            RoomData room = GameGlobal.RoomDataList[i];
            GameObject go = NGUITools.AddChild(Grid.gameObject, Item.gameObject);
            UILabel label = go.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = room.ShowName + "  " + room.MapName + "  " + room.CurPeopleNum + "/" + room.MaxPeopleNum;
            }
            // A per-iteration copy is needed because all lambdas would otherwise share the loop's
            // i. With 3 rooms, every row would then call JoinRoom(3), which the range check
            // rejects.
            int index = i;
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => JoinRoom(index));
        }
        // Asks UIGrid to lay out the new children on its next update instead of now.
        Grid.repositionNow = true;
    }

    /// <summary> 加入房间 </summary>
    public void JoinRoom(int index)
    {
        // The index is checked against the list at click time, which may be shorter than when the
        // rows were built.
        if (index < 0 || index >= GameGlobal.RoomDataList.Count)
            return;
        RoomData room = GameGlobal.RoomDataList[index];
        // A MaxPeopleNum of 0 means no cap: 5/5 is refused, 7/0 is let in.
        if (!room.CanIn || (room.MaxPeopleNum > 0 && room.CurPeopleNum >= room.MaxPeopleNum))
        {
            GameGlobal.BuyCur("房间已满", 0.5f);
            return;
        }
        // An empty Password marks an open room; otherwise the typed text must match exactly.
        if (room.Password != string.Empty && room.Password != Password.value)
        {
            GameGlobal.BuyCur("密码错误", 0.5f);
            return;
        }
        PK_FPS_BattleEnter_SYN cmd = new PK_FPS_BattleEnter_SYN();
        cmd.EnterMapID = room.RoomID;
        WebSocketClient.JoinRoomID = room.RoomID;
        cmd.userID = Hero.playerData._id;
        PlayerData_Send playerdata = new PlayerData_Send();
        playerdata._id = Hero.playerData._id;
        // The machine data sent is the entry of MachineDataList at UseMachineDefID, copied into
        // the outgoing player data, which travels as JSON in PlayerInfoStr.
        playerdata.UseMachineData.Copy(Hero.playerData.MachineDataList[Hero.playerData.UseMachineDefID]);
        cmd.roomData.PlayerInfoStr = JsonConvert.SerializeObject(playerdata);
        WebSocketClient.Send(cmd);
        GameGlobal.roomtype = room.roomType;
        // The panel closes right after sending, without waiting for the server's answer.
        Close();
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
