/*
 * Runs a startup version check. Awake loads the config that Start needs for the server address,
 * Start posts the client version, and the reply decides whether login proceeds. On a match it asks
 * for the server list, shows the loader and removes itself. Otherwise it shows the login screen's
 * version panel, from which DownLoad can open a per-platform package link.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public class CheckVersion : HttpBehaviour
{

    public  GameObject loaderObj;
    void Awake()
    {
        Global.LoadConfig();
    }

	// Use this for initialization
	void Start () {


        Dictionary<string, string> data = new Dictionary<string, string>();
        data["ClientVersion"] = GlobalDefine.Version.ToString();
        Post("http://" + Global.Config.ServerIp + ":10000/CheckVersion/", data, FinishCheck);
	}

    /// <summary>
    /// Null or empty replies are ignored, so nothing proceeds until a non-empty reply arrives. Any
    /// reply other than exactly "IsSame" counts as a mismatch.
    /// </summary>
    void FinishCheck(string refString)
    {
        if (!string.IsNullOrEmpty(refString))
        {
            Debug.Log(refString);
            Check(refString == "IsSame");
        }
    }

    public void Check(bool IsSame)
    {
    	if (IsSame)
    	{
            PK_Global_CMD cmd = new PK_Global_CMD();
            cmd.data["Event"] = "ServerList";
	   	Global.Send(cmd,true);
	   	loaderObj.SetActive(true);
	   	Destroy(gameObject);
        }
        else
        { 
            // Assumes a UI_Login exists in the scene.
            GameObject.FindObjectOfType<UI_Login>().VersionUI.SetActive(true);
        }

    }
    /// <summary>
    /// Unknown platform types keep the default link.
    /// </summary>
    void DownLoad()
    {
        string downUrl = "http://www.baidu.com";
        switch (GameGlobal.JavaPlatformType)
        {
            case "baidu":
                downUrl = "http://" + Global.Config.Download_IP + "/" + Global.Config.Download_Path + "/Game_baidu.apk";
                break;
            case "qihoo360":
                downUrl = "http://" + Global.Config.Download_IP + "/" + Global.Config.Download_Path + "/Game_qihoo360.apk";
                break;
            case "xiaomi":
                downUrl = "http://" + Global.Config.Download_IP + "/" + Global.Config.Download_Path + "/Game_xiaomi.apk";
                break; 
            default:
                break;
        }
        
        Application.OpenURL(downUrl);
        Debug.Log("DownLoad");
    }
}
