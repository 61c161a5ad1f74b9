/*
 * Drives the city hub screen. On Start it shows the hero's money, name and head photo, and sets
 * UI_PlayerShow.IsCanMove to allow movement. The other public methods are UI callbacks: they set
 * GameGlobal flags (IsItem, IsMoney1), open the UI_GameEnum prefab or the UI_OnLinePVE interface,
 * or show a short notice.
 */
using MiteVia;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class UI_City : MonoBehaviour
{
    public static int PlayerIndex = -1;

    public UILabel NameLabel_1;
    public GameObject MainPanel;

    public UILabel Name;
    public UILabel Money_0;
    public UILabel Money_1;
    public List<UILabel> UILabel = new List<UILabel>();

    public bool Jump;
    public Transform NewPos;
    public GameObject HeadPhoto;



    void Start()
    {
        UpdateMoney();
        Name.text = Hero.playerData.PlayerName;
        UpdateHeadPhoto();
        UI_PlayerShow.IsCanMove = true;
    }
    public void IsItem(UIToggle obj)
    {
        GameGlobal.IsItem = obj.value;
    }
    public void YesItem()
    {
        var item = (GameObject)Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_GameEnum", typeof(GameObject)));
        // Removes the "(Clone)" suffix Unity appends to instantiated names.
        item.name = item.name.Substring(0, item.name.Length - 7);
    }
    public void NoItem()
    {
        GameGlobal.IsItem = false;
        GameGlobal.OpenInterface("UI_OnLinePVE");
        GameGlobal.roomtype = RoomType.RoomType_Friend;
    }

    public void UpdateMoney()
    {
        // Money is read as two entries, index 0 and 1; nothing is shown while the array is null.
        if (Hero.playerData.Money != null)
        {
            Money_0.text = Hero.playerData.Money[0] + "";
            Money_1.text = Hero.playerData.Money[1] + "";
        }
    }
    public void MouseDown()
    {
        // Jump latches true on the first press and nothing here resets it, so every later press
        // returns early.
        if (Jump) return;
        Jump = true;

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void UpdateHeadPhoto()
    {
        string photoStr = Hero.playerData.HeadPhoto;
        if (photoStr != string.Empty)
        {
            // A "###" prefix marks an item icon key, which is passed on without the prefix; any
            // other non-empty string is loaded as a texture.
            if (photoStr.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, photoStr.Remove(0, 3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photoStr);
            }
        }
    }
    /// <summary>
    /// 未开放功能提示;
    /// </summary>
    public void Cur()
    {
        GameGlobal.BuyCur("功能开发中", 0.75f);
    }

    public void IsMoney()
    {
        GameGlobal.IsMoney1 = true;
    }
    public void NoMoney()
    {
        GameGlobal.IsMoney1 = false;
    }

}
