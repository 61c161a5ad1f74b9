/*
 * Shows an invitation to join another player's room. UpdateInfo displays the current map name and
 * icon and the inviter's name. Yes sends a battle-enter request for RoomId with the player's
 * serialized machine data. No and Close destroy the popup.
 */
using UnityEngine;

public class UI_InviteRoom : MonoBehaviour
{
    public UILabel MapNameLabel;
    public GameObject MapTexture;
    public UILabel PlayerNameLabel;
    /// <summary>
    /// -1 until set; Yes sends whatever value it holds.
    /// </summary>
    public int RoomId = -1;
    public string PlayerName = string.Empty;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void UpdateInfo()
    {
        MapNameLabel.text = GameGlobal.MapName;
        GameGlobal.SetItemIcon(MapTexture, GameGlobal.MapName);
        PlayerNameLabel.text = PlayerName;
    }

    public void Close()
    {
        Destroy(gameObject);
    }

    public void Yes()
    {
        FPS.PK_FPS_BattleEnter_SYN cmd = new FPS.PK_FPS_BattleEnter_SYN();
        cmd.EnterMapID = RoomId;
        // The room ID is also stored on WebSocketClient alongside the request.
        WebSocketClient.JoinRoomID = RoomId;
        cmd.userID = MiteVia.Hero.playerData._id;
        MiteVia.PlayerData_Send playerdata = new MiteVia.PlayerData_Send();
        playerdata._id = MiteVia.Hero.playerData._id;
        playerdata.UseMachineData.Copy(MiteVia.Hero.playerData.MachineDataList[MiteVia.Hero.playerData.UseMachineDefID]);
        cmd.roomData.PlayerInfoStr = Newtonsoft.Json.JsonConvert.SerializeObject(playerdata);
        WebSocketClient.Send(cmd);

        // If the waiting-room panel named "UI_PropsItem" already exists, the popup is left open;
        // otherwise it is closed.
        GameObject Waitingroom = GameObject.Find("UI_PropsItem");
        if (Waitingroom != null)
            return;
        Close();
    }

    public void No()
    {
        Close();
    }
}
