using UnityEngine;
using Common;

public class UI_Pay : MonoBehaviour {

    public void OnClick()
    {
        GamePay();
        // The collider is turned off after a single tap to block a second payment request; nothing
        // in this class turns it back on.
        this.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// 读取静态数据
    /// </summary>
    public void GamePay()
    {
        // Nothing happens when no purchase has been prepared by UI_MoneyShop.Buy.
        if (GameGlobal.GamePayData == null)
        {
            return;
        }

        payForProduct(GameGlobal.GamePayData.ItemName,GameGlobal.GamePayData.DefID,GameGlobal.GamePayData.Price,GameGlobal.GamePayData.CurStack);
    }
    /// <summary>
    /// SDK购买
    /// </summary>
    /// <param name="strItemName"></param>
    /// <param name="ItemDefID"></param>
    /// <param name="Money"></param>
    /// <param name="ItemNum"></param>
    private void payForProduct(string strItemName, int ItemDefID,int Money,int ItemNum)
    {
        //This function can be used to make a specified number of items worth a specified price
        System.Collections.Generic.Dictionary<string, string> cpInfo = new System.Collections.Generic.Dictionary<string, string>();
        // The server id combines the game type and the channel id, for example GameType 3 on
        // channel 000255 gives "3_000255".
        cpInfo["Server_Id"] = Global.GameType.ToString() + "_" + anysdk.AnySDK.getInstance().getChannelId();
        cpInfo["Product_Id"] = ItemDefID.ToString();
        cpInfo["Product_Name"] = strItemName;
        cpInfo["Product_Price"] = Money.ToString();
        cpInfo["Product_Count"] = ItemNum.ToString();
        cpInfo["Role_Id"] = MiteVia.Hero.playerData._id.ToString();
        cpInfo["Role_Name"] = MiteVia.Hero.playerData.PlayerName;
        // Grade and balance are sent as fixed "1" values, not the player's real data.
        cpInfo["Role_Grade"] = "1";
        cpInfo["Role_Balance"] = "1";
        cpInfo["EXT"] = "ARPG";// Use extension information that can be passed CP 

        // Channel "999999" gets an empty second argument; every other channel gets this object's
        // name.
        if(anysdk.AnySDK.getInstance().getChannelId() == "999999")
        {
            anysdk.AnySDKIAP.getInstance().payForProduct(cpInfo, string.Empty);
        }
        else
        {
            anysdk.AnySDKIAP.getInstance().payForProduct(cpInfo, this.gameObject.name);
        }

    }
}
