/*
 * Shows a confirm dialog whose texts and OK action are placed in GameGlobal before it opens. OK
 * runs CurConfirmFunc and then destroys the dialog, or does nothing if no action is set. Cancel
 * clears the action and destroys the dialog.
 */
using UnityEngine;

public class UI_Confirm : MonoBehaviour
{

    public UILabel ConfirmTxt;
    /// <summary>
    /// 加入房间是的确认按钮文本
    /// </summary>
    public UILabel YesButton;
    public UILabel NoButton;
    void Start()
    {
        ConfirmTxt.text = GameGlobal.ConfirmTxt;
        YesButton.text = GameGlobal.YesButtonTxt;
        NoButton.text = GameGlobal.NoButtonTxt;
    }

    public void OnClickOK()
    {
        if (GameGlobal.CurConfirmFunc == null) return;
        GameGlobal.CurConfirmFunc();
        Destroy(gameObject);
    }

    public void OnClickCancel()
    {
        GameGlobal.CurConfirmFunc = null;
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// 表地图加入房间
    /// </summary>
    public static void JoinRoom()
    {
        GameGlobal.MapName = "Battle_PVP_1";
        GameGlobal.SceneName = "MiteVia_OnLinePVE";
        GameGlobal.LoadLevel(GameGlobal.MapName);
    }
}
