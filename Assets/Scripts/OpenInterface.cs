/*
 * Button handler that switches UI screens: OnClick hides the listed objects, finds and destroys
 * the named ones, then instantiates the prefab named EventName from the game UI resource path
 * unless an object of that name already exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenInterface : MonoBehaviour {

    public string EventName = string.Empty;                                         //打开UI的事件名称

    public List<GameObject> CloaseInterfaces = new List<GameObject>();              //关闭并不销毁的界面

    public List<string> DestoryInterfaces = new List<string>();                     //关闭并销毁的界面

    public bool NeedDestroy = false;
    private GameObject curUI;
    private Camera curCamera;

    public void OnClick()
    {
        foreach (GameObject obj in CloaseInterfaces)
        {
            if(obj == null)
            {
                continue;
            }
            obj.SetActive(false);
        }
        foreach (string uiName in DestoryInterfaces)
        {
            GameObject curObj = GameObject.Find(uiName);
            if(curObj == null)
            {
                continue;
            }
            // Deactivating first hides it at once, since Destroy takes effect only at the end of
            // the frame.
            curObj.SetActive(false);
            GameObject.Destroy(curObj);
        }
        if (EventName != string.Empty)
        {
            LoadUI(EventName);
        }
    }

    void LoadUI(string curUI_Name)
    {
        if(GameObject.Find(curUI_Name) != null)
        {
            return;
        }
        curUI = (GameObject)Instantiate(Resources.Load(GameGlobal.GameUIPath + curUI_Name, typeof(GameObject)));
        // Drops the seven-character "(Clone)" suffix Unity adds, so the name matches the Find
        // check above.
        curUI.name = curUI.name.Substring(0, curUI.name.Length - 7);
        curCamera = curUI.transform.GetComponentInChildren<Camera>();

        if (curCamera == null)
        {
            return;
        }
    }
}
