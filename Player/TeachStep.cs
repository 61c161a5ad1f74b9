// Stands in for the step script of the tutorial prefabs Prefab/Teach/Teach_<id> (art not in the
// repository): a tap on the shown step ends it as its NewPlayerTeach row says.
using Common;
using MiteVia;
using UnityEngine;

/// <summary>Ends the shown tutorial step: the server is told the row's SendID, the player goes on to
/// its NextID, and the joystick and the UI cameras that CheckTeach turned off work again.</summary>
public class TeachStep : MonoBehaviour
{
    void OnClick()
    {
        NewPlayerTeachDef row = NewPlayerTeachParser.NewPlayerTeachDefInfos[Hero.playerData.NewPlayerTeachID];
        Global.Send(new PK_NewPlayerTeach_MiteVia_CMD { NewPlayerTeachID = row.SendID }, false);
        Hero.playerData.NewPlayerTeachID = row.NextID;
        foreach (UICamera c in FindObjectsOfType<UICamera>())
            c.enabled = true;
        ETCJoystick joystick = FindObjectOfType<ETCJoystick>();
        if (joystick != null)
            joystick.enabled = true;
        Destroy(gameObject);
    }
}
