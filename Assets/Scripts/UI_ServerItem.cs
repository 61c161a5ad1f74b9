using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the server list. Choosing it stores the server for the next logins: PlayerPrefs
/// "serverIndex" (read by GameCtrl.Send for the address) and "serverName" (shown by SavePassword
/// and UI_Login), and puts it first in the recent list ("ServerNum", "RecentlyServer0..").
/// </summary>
public class UI_ServerItem : MonoBehaviour
{
    public int index = -1;
    public string serverName = string.Empty;
    public int serverQuNum;
    public string LinkIP = string.Empty;

    public UILabel NameLabel;

    /// <summary> 最近服务器的最大个数 </summary>
    const int MaxRecentlyServer = 3;

    public void UpdateItem()
    {
        NameLabel.text = serverQuNum + "区 " + serverName;
    }

    /// <summary> 选择服务器 </summary>
    void OnClick()
    {
        PlayerPrefs.SetInt("serverIndex", index);
        PlayerPrefs.SetString("serverName", serverName);
        Global.Config.ServerIp = LinkIP;

        // The chosen server moves to the front of the recent list; the oldest entry falls off.
        List<int> recently = new List<int>();
        for (int i = 0; i < PlayerPrefs.GetInt("ServerNum"); i++)
        {
            recently.Add(PlayerPrefs.GetInt("RecentlyServer" + i));
        }
        recently.Remove(index);
        recently.Insert(0, index);
        if (recently.Count > MaxRecentlyServer)
        {
            recently.RemoveRange(MaxRecentlyServer, recently.Count - MaxRecentlyServer);
        }
        for (int i = 0; i < recently.Count; i++)
        {
            PlayerPrefs.SetInt("RecentlyServer" + i, recently[i]);
        }
        PlayerPrefs.SetInt("ServerNum", recently.Count);
        PlayerPrefs.Save();

        GameObject serverNameObj = GameObject.Find("ServerName");
        if (serverNameObj != null)
        {
            serverNameObj.GetComponent<UILabel>().text = serverName;
        }
        GameObject serverListObj = GameObject.Find("ServerList");
        if (serverListObj != null)
        {
            serverListObj.SetActive(false);
        }
    }
}
