/*
 * Entry screen for an online PVE challenge that opens only from 12:00 to 12:14 local time. Start
 * blocks player movement and Close restores it. Inside the time window, Button sets the map and
 * scene names, destroys this screen and opens the skill screen with only its first play button
 * shown.
 */
using UnityEngine;

public class UI_OnLinePVE : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        UI_PlayerShow.IsCanMove = false;  
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public UILabel BossName;
    public void Button()
    {
            //当前时间在12点到12点15之间开放
            if (System.DateTime.Now.Hour == 12)
            {
                if (System.DateTime.Now.Minute < 15)
                {
                    //创建房间
                    // The skill screen's start button loads MapName in this mode.
                    GameGlobal.MapName = "Battle_PVP_1";
                    GameGlobal.SceneName = "MiteVia_OnLinePVE";
                    GameObject.Destroy(this.gameObject);
                    GameObject gameobj = GameObject.Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_Skill") as GameObject) as GameObject;
                    // Strips the 7-character "(Clone)" suffix that Instantiate adds to the object
                    // name.
                    gameobj.name = gameobj.name.Substring(0, gameobj.name.Length - 7);
                    gameobj.GetComponent<UI_Skill>().PlayButton_1.SetActive(true);
                    gameobj.GetComponent<UI_Skill>().PlayButton_2.SetActive(false);
                }
                else
                {
                    GameGlobal.BuyCur("挑战尚未开启", 0.5f);
                }
            }
            else
            {
                GameGlobal.BuyCur("挑战尚未开启", 0.5f);
            }
           
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        UI_PlayerShow.IsCanMove = true;
        GameObject.Destroy(this.gameObject);
    }
    

}
