using UnityEngine;
using MiteVia;

/// <summary>
/// Card of one machine: name, level and the gold the next level costs (or "满级" at the top).
/// </summary>
public class UI_MachineItem : MonoBehaviour
{
    public int MachineDefID;
    public UILabel Name;
    public UILabel Level;
    public UILabel Money;

    public void UIMachine()
    {
        if (!MachineParser.MachineDefInfos.ContainsKey(MachineDefID))
            return;
        if (!Hero.playerData.MachineDataList.ContainsKey(MachineDefID))
            return;
        MachineDef def = MachineParser.MachineDefInfos[MachineDefID];
        MachineData data = Hero.playerData.MachineDataList[MachineDefID];
        Name.text = def.Name;
        Level.text = "Lv." + data.Level;
        if (data.Level >= def.MaxLevel)
        {
            Money.text = "满级";
        }
        else
        {
            Money.text = MachineLevelUpParser.GetCostMoney(MachineDefID, data.Level).ToString();
        }
    }
}
