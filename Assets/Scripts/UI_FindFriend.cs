/*
 * Lists friends in a grid under two tabs: nearby players, fetched with a "GetCityFriends"
 * WebSocket event that carries GPS coordinates, and a list fetched with a PK_Friend_SelectCenter
 * command. The toggles send the request and record the chosen tab in IsToggle, so NextFriend
 * repeats the same kind of request. No request fills the grid here; UpdetaFriend and UpdateCity
 * rebuild it from GameGlobal.FindFriendList or CityFriendList.
 */
using UnityEngine;
using FPS;
using MiteVia;

/// <summary>
/// 找到好友界面
/// </summary>
public class UI_FindFriend : MonoBehaviour
{
    public GameObject Grid;
    public GameObject Item;

    /// <summary>
    /// false means the location tab and true means the PK_Friend_SelectCenter tab; set by Toggle_1
    /// and Toggle_2.
    /// </summary>
    private bool IsToggle = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 更新好友数据
    /// </summary>
    public void UpdetaFriend()
    {
        if (GameGlobal.FindFriendList == null) return;
        // The grid is cleared before it is rebuilt, so each call shows only the current list; each
        // child gets its index and reads its own entry by it.
        NGUITools.DestroyChildren(Grid.transform);
        for (int i = 0; i < GameGlobal.FindFriendList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(Grid, Item);
            go.GetComponent<UI_FindFriendItem>().Index = i;
            go.GetComponent<UI_FindFriendItem>().UpdateItem();
        }
        // repositionNow makes UIGrid lay out the newly added children.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// 下一页
    /// </summary>
    public void NextFriend()
    {
        if (IsToggle)
        {
            var msg = new PK_Friend_SelectCenter_MiteVia_CMD();
            Global.Send(msg, true);
        }
        else
        {
            float lat = Input.location.lastData.latitude;
            float lng = Input.location.lastData.longitude;
            // Zero coordinates are taken as no location fix, so no request is sent.
            if (lat == 0f && lng == 0f)
            {
                return;
            }
            var msg = new PK_FPS_Global_CMD();
            msg.data["Event"] = "GetCityFriends";
            msg.data["lat"] = lat.ToString();
            msg.data["lng"] = lng.ToString();
            WebSocketClient.Send(msg);
        }
    }

    public void Toggle_1(UIToggle obj)
    {
        // Toggle events also fire when a toggle is deselected; only the newly selected one sends a
        // request.
        if (!obj.value) return;
        IsToggle = false;
        float lat = Input.location.lastData.latitude;
        float lng = Input.location.lastData.longitude;
        // Same no-fix guard as in NextFriend: the tab still switches, but nothing is requested.
        if (lat == 0f && lng == 0f)
        {
            return;
        }
        var msg = new PK_FPS_Global_CMD();
        msg.data["Event"] = "GetCityFriends";
        msg.data["lat"] = lat.ToString();
        msg.data["lng"] = lng.ToString();
        WebSocketClient.Send(msg);
    }
    public void Toggle_2(UIToggle obj)
    {
        if (!obj.value) return;
        IsToggle = true;
        var msg = new PK_Friend_SelectCenter_MiteVia_CMD();
        Global.Send(msg, true);
    }
    public void UpdateCity()
    {
        if (GameGlobal.CityFriendList == null) return;
        NGUITools.DestroyChildren(Grid.transform);
        for (int i = 0; i < GameGlobal.CityFriendList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(Grid, Item);
            go.GetComponent<UI_FindFriendItem>().Index = i;
            // City rows read from CityFriendList through UpdateCity instead of UpdateItem.
            go.GetComponent<UI_FindFriendItem>().UpdateCity();
        }
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
}
