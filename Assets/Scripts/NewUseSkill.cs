using UnityEngine;
using FPS;

/// <summary>
/// Target picker for skills that need a target. UI_ItemUse opens Obj with the quick slot Index;
/// Use sends "UseItem" on the nearest rival (not a teammate in team mode) and closes the picker,
/// Close just closes it.
/// </summary>
public class NewUseSkill : MonoBehaviour
{
    public GameObject Obj;
    public int Index = -1;

    public void Use()
    {
        if (GameGlobal.curPlayerObj == null || Index == -1)
        {
            Close();
            return;
        }
        ActorBase hero = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
        ActorBase target = null;
        float minDistance = float.MaxValue;
        foreach (GameObject go in GameGlobal.OtherPlayerList.Values)
        {
            if (go == null || !go.activeSelf || go.tag != "OtherPlayer")
                continue;
            ActorBase other = go.GetComponent<ActorBase>();
            if (GameGlobal.SceneName == "MiteVia_OnLinePVP_Team" && other.Team == hero.Team)
                continue;
            float distance = Vector3.Distance(go.transform.position, GameGlobal.curPlayerObj.transform.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                target = other;
            }
        }
        if (target != null)
        {
            PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
            cmd.data["Event"] = "UseItem";
            cmd.data["ActorID"] = hero.ActorID.ToString();
            cmd.data["TargetActorID"] = target.ActorID.ToString();
            cmd.data["ItemIndex"] = Index.ToString();
            WebSocketClient.Send(cmd);
        }
        Close();
    }

    public void Close()
    {
        Obj.SetActive(false);
        Index = -1;
        if (GameGlobal.SKillJoystick != null)
        {
            GameGlobal.SKillJoystick.SetActive(false);
        }
    }
}
