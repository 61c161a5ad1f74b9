/*
 * Row in a saved battle-record list: Index picks an entry from a BattleSaveDataList and the labels
 * are filled from it. UpdateItem reads the local player's data and OtherUpdateItem reads
 * GameGlobal.OtherPlayerData, with otherwise identical steps. Both set the head photo the same
 * way: a value starting with "###" goes to SetItemIcon without that prefix, and any other
 * non-empty value is loaded as a texture. The caller must set Index before calling the matching
 * update method.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;

public class UI_BattleSaveItem : MonoBehaviour
{
    public UILabel SaveTime;
    public UILabel RankNum;
    public UILabel TheBigestBodySize;
    public UILabel KillNum;
    public UILabel LiveTime;
    public UILabel AddMoney;

    public UILabel Name;

    public GameObject HeadPhoto;

    public bool IsHero = false;
    public int Index = -1;
    void Start()
    {
        
    }
    public void UpdateItem()
    {
        // An Index of -1 or past the end leaves every label unchanged; with 3 records, only 0, 1
        // and 2 are drawn.
        if (Index == -1 || Index >= Hero.playerData.battleData.BattleSaveDataList.Count)
        {
            return;
        }

        string Photo = Hero.playerData.HeadPhoto;
        if (Photo != string.Empty)
        {
            // For example "###abc" is passed on as "abc" to set the icon; a value without the
            // prefix is treated as a texture source.
            if (Photo.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, Photo.Remove(0, 3));
            }
            else
            {
                // HeadPhoto needs a UITexture component for this branch.
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(Photo);
            }
        }

        BattleSaveData mBattleSaveData = Hero.playerData.battleData.BattleSaveDataList[Index];

        Name.text = Hero.playerData.PlayerName;
        KillNum.text = mBattleSaveData.KillNum.ToString();
        AddMoney.text = mBattleSaveData.AddMoney.ToString();
        // RankNum is stored zero-based, so a stored 0 is shown as "1".
        RankNum.text = (mBattleSaveData.RankNum + 1).ToString();
        LiveTime.text = mBattleSaveData.LiveTime.ToString();
        SaveTime.text = mBattleSaveData.SaveTime.ToString();
        TheBigestBodySize.text = mBattleSaveData.TheBigestBodySize.ToString();
    }

    public void OtherUpdateItem()
    {
        // Same bounds check, but against the other player's record list.
        if (Index == -1 || Index >= GameGlobal.OtherPlayerData.battleData.BattleSaveDataList.Count)
        {
            return;
        }
        string Photo = GameGlobal.OtherPlayerData.HeadPhoto;
        if (Photo != string.Empty)
        {
            if (Photo.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, Photo.Remove(0, 3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(Photo);
            }
        }

        BattleSaveData mBattleSaveData = GameGlobal.OtherPlayerData.battleData.BattleSaveDataList[Index];

        Name.text = GameGlobal.OtherPlayerData.PlayerName;
        KillNum.text = mBattleSaveData.KillNum.ToString();
        AddMoney.text = mBattleSaveData.AddMoney.ToString();
        // Same +1 shift as for the local player's records.
        RankNum.text = (mBattleSaveData.RankNum+1).ToString();
        LiveTime.text = mBattleSaveData.LiveTime.ToString();
        SaveTime.text = mBattleSaveData.SaveTime.ToString();
        TheBigestBodySize.text = mBattleSaveData.TheBigestBodySize.ToString();
    }
}
