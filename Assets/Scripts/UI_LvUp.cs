using UnityEngine;
using MiteVia;

/// <summary>
/// Level-up panel for UI_Machine.MachineItemID. Its card (LvUpMachineItem, a UI_MachineItem)
/// shows the machine; LvUp asks the server to raise it (PK_MachineLevelUp), and the reply handler
/// calls UpLv, which shows the new level.
/// </summary>
public class UI_LvUp : MonoBehaviour
{
    public static GameObject LvUpMachineItem;

    public GameObject MachineItemPos;
    public GameObject LvUpBtn;

    void Start()
    {
        LvUpMachineItem = NGUITools.AddChild(MachineItemPos, Resources.Load(GameGlobal.GameUIPath + "UI_MachineItem") as GameObject);
        LvUpMachineItem.GetComponent<UI_MachineItem>().MachineDefID = UI_Machine.MachineItemID;
        UpLv();
    }

    /// <summary> 刷新等级 (after a level-up) </summary>
    public void UpLv()
    {
        LvUpMachineItem.GetComponent<UI_MachineItem>().UIMachine();
        int id = UI_Machine.MachineItemID;
        // The button goes once the machine is at its top level.
        LvUpBtn.SetActive(MachineParser.MachineDefInfos.ContainsKey(id) && Hero.playerData.MachineDataList.ContainsKey(id)
            && Hero.playerData.MachineDataList[id].Level < MachineParser.MachineDefInfos[id].MaxLevel);
    }

    /// <summary> 升级按钮 </summary>
    public void LvUp()
    {
        PK_MachineLevelUp_MiteVia_CMD cmd = new PK_MachineLevelUp_MiteVia_CMD();
        cmd.MachineDefID = UI_Machine.MachineItemID;
        Global.Send(cmd, true);
    }

    public void Close()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        LvUpMachineItem = null;
    }
}
