/*
 * Fills two NGUI grids with server entries built from the parsed server list. UpdateUI clears
 * ServerListGrid, adds one UI_ServerItem per definition, tells the UI_Login object to show the
 * list, then rebuilds the recent-servers grid. UpdateRecentlyServer reads a saved count and saved
 * indexes from PlayerPrefs and adds an item to Grid for each valid index. Both methods fill each
 * item's fields before calling UpdateItem, and both set repositionNow so UIGrid lays the new
 * children out.
 */
using System;
using UnityEngine;
using Common;

public class UI_ServerList : MonoBehaviour
{
    public GameObject ServerListGrid, Grid;


    void Start()
    {

    }

    public void UpdateUI()
    {
        Helper.DestroyChildren(ServerListGrid);
     
            for (int i = 0; i < ServerListParser.ServerListDefInfos.Count; i++)
            {
                ServerListDef mServerListDef = ServerListParser.ServerListDefInfos[i];

                GameObject tmpServerItem = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_ServerItem", typeof(GameObject))) as GameObject;

                Helper.Bind(ServerListGrid.transform, tmpServerItem, false);
                UI_ServerItem tmpSC_ServerItem = tmpServerItem.GetComponent<UI_ServerItem>();

                tmpSC_ServerItem.index = i;
                tmpSC_ServerItem.serverName = mServerListDef.Name;
                // The displayed number is one-based: the first definition (i = 0) shows as 1.
                tmpSC_ServerItem.serverQuNum = i + 1;
                tmpSC_ServerItem.LinkIP = mServerListDef.LinkIP;
                tmpSC_ServerItem.UpdateItem();
            }


            // DontRequireReceiver keeps SendMessage from logging an error when UI_Login has no
            // ShowServerList method.
            GameObject.Find("UI_Login").SendMessage("ShowServerList", SendMessageOptions.DontRequireReceiver);
            UpdateRecentlyServer();

            ServerListGrid.GetComponent<UIGrid>().repositionNow = true;
    }


    public void UpdateRecentlyServer()
    {
        NGUITools.DestroyChildren(Grid.transform);

        // PlayerPrefs.GetInt returns 0 for a missing ServerNum key, so with nothing saved the loop
        // runs zero times and the grid stays empty.
        for (int i = 0; i < PlayerPrefs.GetInt("ServerNum"); i++)
        {
            int Index = PlayerPrefs.GetInt("RecentlyServer" + i);
            // Out-of-range indices are skipped.
            if (Index >= ServerListParser.ServerListDefInfos.Count || Index < 0)
                continue;
            ServerListDef mServerListDef = ServerListParser.ServerListDefInfos[Index];

            GameObject tmpServerItem = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_ServerItem", typeof(GameObject))) as GameObject;

            Helper.Bind(Grid.transform, tmpServerItem, false);
            UI_ServerItem tmpSC_ServerItem = tmpServerItem.GetComponent<UI_ServerItem>();

            tmpSC_ServerItem.index = Index;
            tmpSC_ServerItem.serverName = mServerListDef.Name;
            // Index is a position in ServerListDefInfos, so numbering matches UpdateUI: saved
            // index 4 shows as 5.
            tmpSC_ServerItem.serverQuNum = Index + 1;
            tmpSC_ServerItem.LinkIP = mServerListDef.LinkIP;
            tmpSC_ServerItem.UpdateItem();
        }

        Grid.GetComponent<UIGrid>().repositionNow = true;

    }


}
