/*
 * Rebuilds a grid of liked-friend entries from GameGlobal.FriendList_Like, once at start and again
 * whenever UpdateLikeList is called.
 */
using UnityEngine;
using MiteVia;
using System.Collections.Generic;
using Common;

public class UI_LikeList : MonoBehaviour
{
    public GameObject Item;
    public GameObject Grid;
    public GameObject Camera;

    void Start()
    {
        UpdateLikeList();
    }

    public void UpdateLikeList()
    {
        if(GameGlobal.FriendList_Like == null)
        {
            return;
        }
        // Old children are removed first so repeated calls do not duplicate entries. Each new item
        // gets only the dictionary key and looks up its own data.
        NGUITools.DestroyChildren(Grid.transform);
        foreach (KeyValuePair<int,MiteVia.FriendData> pair in GameGlobal.FriendList_Like)
        {
            GameObject ItemObj = NGUITools.AddChild(Grid, Item);

            ItemObj.GetComponent<UI_LikeListItem>().Key = pair.Key;
            ItemObj.GetComponent<UI_LikeListItem>().UpdateItem();

        }
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
}
