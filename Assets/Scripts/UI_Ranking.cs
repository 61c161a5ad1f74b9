using UnityEngine;
using System.Collections.Generic;
using MiteVia;

/// <summary>
/// Ranking screen. Nine boards: RankingSelectID = kind * 3 + period, kind 0 kills, 1 fans,
/// 2 likes; period 0 all time, 1 the last 7 days, 2 the personal board (GameGlobal.IsPersonal).
/// A board is asked from the server with PK_Ranking_Select; the reply handler stores it in
/// GameGlobal.RankingTimeList / CurrRankingList and calls UpdateItem, which lists it.
/// </summary>
public class UI_Ranking : MonoBehaviour
{
    public UIGrid Grid;
    /// <summary> Row prefab: a label. </summary>
    public UILabel Item;

    int Kind = 0;
    int Period = 0;
    int JackarooIndex = 1;

    void Start()
    {
        if (GameGlobal.IsPersonal)
        {
            Period = 2;
        }
        SelectRanking();
        OpenJackaroo();
    }

    /// <summary> 请求当前榜 </summary>
    void SelectRanking()
    {
        PK_Ranking_Select_MiteVia_CMD cmd = new PK_Ranking_Select_MiteVia_CMD();
        cmd.RankingSelectID = Kind * 3 + Period;
        Global.Send(cmd, true);
    }

    /// <summary> 显示当前榜 </summary>
    public void UpdateItem()
    {
        NGUITools.DestroyChildren(Grid.transform);
        if (GameGlobal.CurrRankingList == null)
            return;
        int kind = GameGlobal.RankingSelectID / 3;
        bool day7 = GameGlobal.RankingSelectID % 3 == 1;
        for (int i = 0; i < GameGlobal.CurrRankingList.Count; i++)
        {
            RankingPlayerData data = GameGlobal.CurrRankingList[i];
            int num;
            switch (kind)
            {
                case 0: num = day7 ? data.KillNum_Day_7 : data.KillNum; break;
                case 1: num = day7 ? data.FansNum_Day_7 : data.FansNum; break;
                default: num = day7 ? data.LikeNum_Day_7 : data.LikeNum; break;
            }
            GameObject go = NGUITools.AddChild(Grid.gameObject, Item.gameObject);
            go.GetComponent<UILabel>().text = (i + 1) + "  " + data.Name + "  " + num;
        }
        Grid.repositionNow = true;
    }

    public void Toggle_Kill(UIToggle obj)
    {
        if (!obj.value) return;
        Kind = 0;
        SelectRanking();
    }
    public void Toggle_Fans(UIToggle obj)
    {
        if (!obj.value) return;
        Kind = 1;
        SelectRanking();
    }
    public void Toggle_Like(UIToggle obj)
    {
        if (!obj.value) return;
        Kind = 2;
        SelectRanking();
    }
    public void Toggle_All(UIToggle obj)
    {
        if (!obj.value) return;
        Period = GameGlobal.IsPersonal ? 2 : 0;
        SelectRanking();
    }
    public void Toggle_Day7(UIToggle obj)
    {
        if (!obj.value) return;
        Period = 1;
        SelectRanking();
    }

    public void OpenJackaroo()
    {
        // The guide runs only while the PlayerPrefs key "UI_Ranking" plus the player id is empty.
        if (PlayerPrefs.GetString("UI_Ranking" + Hero.playerData._id) == string.Empty)
        {
            GameGlobal.JackarooStr = "UI_Ranking";
            GameGlobal.Jackaroo("UI_Ranking", JackarooIndex);
            JackarooIndex++;
        }
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
