/*
 * One row of a battle ranking list that shows a player or a team with a score in brackets. Each
 * update renames the GameObject to a ten-digit key, then asks GameGlobal.UI_BattleObj to update
 * the ranking.
 */
using UnityEngine;

public class UI_PlayerItem : MonoBehaviour {

    public UILabel PlayerName;

    public UILabel PlayerBodySize;

    /// <summary>
    /// 玩家的信息
    /// </summary>
    public ActorBase curActorBase;

    /// <summary>
    /// 球队的排名信息
    /// </summary>
    public string TeamName = string.Empty;
    /// <summary>
    /// 球队大球,球队不重新赋值
    /// </summary>
    public int TeamBodySize;
    public void UpdateInfo()
    {
        if (curActorBase == null)
        {
            return;
        }
        PlayerName.text = curActorBase.PlayerName;
        switch (GameGlobal.SceneName)
        {
            case "PVP":
                PlayerBodySize.text = "(" + curActorBase.BodySize.ToString() + ")";
                // Writes 1000000000 minus the score as ten padded digits. A score of 250 gives
                // 0999999750 and a score of 30 gives 0999999970, so a name sort puts the higher
                // score first.
                this.gameObject.name = (1000000000 - curActorBase.BodySize).ToString("D10");
                break;
            // In the online PVE scene the row shows and ranks by DamageNum; every other scene uses
            // BodySize.
            case "MiteVia_OnLinePVE":
                PlayerBodySize.text = "(" + curActorBase.DamageNum.ToString() + ")";
                this.gameObject.name = (1000000000 - curActorBase.DamageNum).ToString("D10");
                break;
            default:
                PlayerBodySize.text = "(" + curActorBase.BodySize.ToString() + ")";
                this.gameObject.name = (1000000000 - curActorBase.BodySize).ToString("D10");
                break;
        }
        GameGlobal.UI_BattleObj.UpdateRanking();
    }
    /// <summary>
    /// 更新球队信息
    /// </summary>
    public void UpdateTeamInfo()
    {
        // Team rows use the stored TeamName and TeamBodySize instead of curActorBase, with the
        // same ten-digit naming.
        PlayerName.text = TeamName;
        PlayerBodySize.text = "(" + TeamBodySize.ToString() + ")";
        this.gameObject.name = (1000000000 - TeamBodySize).ToString("D10");
        GameGlobal.UI_BattleObj.UpdateRanking();

    }
}
