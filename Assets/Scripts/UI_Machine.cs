using UnityEngine;
using MiteVia;

/// <summary>
/// Machine (character) panel: shows both currencies. MachineItemID is the machine the level-up
/// panel works on, set before UI_LvUp opens.
/// </summary>
public class UI_Machine : MonoBehaviour
{
    public static int MachineItemID;

    public UILabel Money_0;
    public UILabel Money_1;

    void Start()
    {
        UpdateMoney();
    }

    public void UpdateMoney()
    {
        if (Hero.playerData.Money != null)
        {
            Money_0.text = Hero.playerData.Money[0] + "";
            Money_1.text = Hero.playerData.Money[1] + "";
        }
    }
}
