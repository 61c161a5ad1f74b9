/*
 * Lets the player choose one of three room types and then act on that choice. Start sets
 * GameGlobal.IsItem and blocks UI_PlayerShow movement while this panel exists, and OnDestroy lifts
 * the block again. Props1, Props2 and Props3 store the chosen type in GameGlobal.roomtype. Button
 * reads it back: the first type sends a room-create request and opens the UI_PropsItem panel, the
 * second opens the UI_Room panel, and the third does nothing.
 */
using UnityEngine;

public class UI_GameEnum : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
		GameGlobal.IsItem=true;
        UI_PlayerShow.IsCanMove = false;
    }

    void OnDestroy()
    {
        UI_PlayerShow.IsCanMove = true;    
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Props1(UIToggle obj)
    {
		// The toggle calls this when it turns off as well as on, so returning on false stops a
		// deselected toggle from overwriting the new choice.
		if(!obj.value)return;
		GameGlobal.roomtype = Common.RoomType.竞技练习场;
    }
    public void Props2(UIToggle obj)
    {
		if(!obj.value)return;
		GameGlobal.roomtype = Common.RoomType.竞技擂台场;
    }
    public void Props3(UIToggle obj)
    {
		if(!obj.value)return;
		GameGlobal.roomtype = Common.RoomType.竞技决斗场;
    }
    public void Cur()
    {
        GameGlobal.BuyCur("功能开发中", 0.5f);
    }
    public void Button()
    {
		switch(GameGlobal.roomtype)
		{
		case Common.RoomType.竞技练习场:
			GameGlobal.IsItem = true;
			// The client is marked as master before the create request is sent.
			WebSocketClient.IsMaster = true;
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_PropsItem", typeof(GameObject)));
            // Removes the seven-character "(Clone)" suffix that Instantiate appends, so the panel
            // is named exactly "UI_PropsItem", which UI_InviteRoom.Yes looks up with
            // GameObject.Find.
            obj.name = obj.name.Substring(0, obj.name.Length - 7);
            FPS.PK_FPS_BattleCreate_SYN cmd = new FPS.PK_FPS_BattleCreate_SYN();
			cmd.roomData.roomType = GameGlobal.roomtype;
			cmd.roomData.RoomCreateType = "MiteVia_WaitRoom";
			
			MiteVia.PlayerData_Send playerdata = new MiteVia.PlayerData_Send();
			playerdata._id = MiteVia.Hero.playerData._id;
			// The machine at index UseMachineDefID is copied into the send object, which is then
			// serialized to JSON as PlayerInfoStr.
			playerdata.UseMachineData.Copy(MiteVia.Hero.playerData.MachineDataList[MiteVia.Hero.playerData.UseMachineDefID]);
			cmd.roomData.PlayerInfoStr = Newtonsoft.Json.JsonConvert.SerializeObject(playerdata);
			
            WebSocketClient.Send(cmd);
			break;
		case Common.RoomType.竞技擂台场:		
            GameObject obj1 = (GameObject)GameObject.Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Room", typeof(GameObject)));
            obj1.name = obj1.name.Substring(0, obj1.name.Length - 7);
			break;
		case Common.RoomType.竞技决斗场:
			break;
		}
    }

  
  
}
