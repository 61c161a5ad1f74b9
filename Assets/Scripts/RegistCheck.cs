/*
 * Drives a registration form. Update re-reads the username label and both password fields every
 * frame and colours two tip labels: one for the length rule on the first password, one for whether
 * the passwords match. OnClick copies the fields into GameGlobal and shows a message in ErrorTxt
 * for the first empty field. When the passwords match, it stores the username and first password
 * in GameGlobal.Username and GameGlobal.Password.
 */
using UnityEngine;

using System;

public class RegistCheck : MonoBehaviour
{

    /// <summary>
    /// 0 means none chosen; OnClick replaces it with 1001, and that value then stays for later
    /// clicks.
    /// </summary>
    public int HeadImgID = 0;
    #region 创建Account

    void Start()
    {

    }

    void OnClick()
    {
        // The fields are copied into GameGlobal before validation, so they hold the raw input even
        // when a check below returns early.
        GameGlobal.Input_Password1 = GameObject.Find("Input_Password1").GetComponent<UIInput>().value;
        GameGlobal.InputUsernameTxt = GameObject.Find("InputUsernameTxt").GetComponent<UILabel>().text;
        GameGlobal.Input_Password2 = GameObject.Find("Input_Password2").GetComponent<UIInput>().value;

        //是否完成创建角色
        if (GameGlobal.InputUsernameTxt == string.Empty)
        {
            GameObject.Find("ErrorTxt").GetComponent<UILabel>().color = new Color(255, 0, 0);
            GameObject.Find("ErrorTxt").GetComponent<UILabel>().text = "请输入用户名";
            return;
        }

        if (GameGlobal.Input_Password1 == string.Empty)
        {
            GameObject.Find("ErrorTxt").GetComponent<UILabel>().color = new Color(255, 0, 0);
            GameObject.Find("ErrorTxt").GetComponent<UILabel>().text = "请输入密码";
            return;
        }

        if (GameGlobal.Input_Password2 == string.Empty)
        {
            GameObject.Find("ErrorTxt").GetComponent<UILabel>().color = new Color(255, 0, 0);
            GameObject.Find("ErrorTxt").GetComponent<UILabel>().text = "请输入确认密码";
            return;
        }

        // Reached only when all three fields are non-empty; the panel flag and the ErrorHeadTxt
        // label are reset before the passwords are compared.
        GameGlobal.IsPanelRegist1 = false;
        GameObject.Find("ErrorHeadTxt").GetComponent<UILabel>().text = string.Empty;

        if (GameGlobal.Input_Password1 == string.Empty || GameGlobal.InputUsernameTxt == string.Empty || GameGlobal.Input_Password2 == string.Empty) return;

        #region 检查合法性

        if (HeadImgID == 0)
        {
            //默认给小明
            HeadImgID = 1001;
        }

        string username = GameGlobal.InputUsernameTxt;
        string password1 = GameGlobal.Input_Password1;
        string password2 = GameGlobal.Input_Password2;

        // Text from a '|' onward is dropped, e.g. "abc|def" becomes "abc"; a '|' at index 0 is
        // kept because the test is > 0.
        if (password1.IndexOf('|') > 0)
        {
            password1 = password1.Substring(0, password1.IndexOf('|'));
        }

        if (password2.IndexOf('|') > 0)
        {
            password2 = password2.Substring(0, password2.IndexOf('|'));

        }


        // On a mismatch nothing is stored and no message is set here; the PasswordTip2 label set
        // in Update shows the mismatch.
        if (password2 != password1)
        {
            return;
        }

        GameGlobal.Username = username;
        GameGlobal.Password = password1;

        #endregion

    }

    void Update()
    { 
        string username = "";
        string password1 = "";
        string password2 = "";

        username = GameObject.Find("InputUsernameTxt").GetComponent<UILabel>().text;
        password1 = GameObject.Find("Input_Password1").GetComponent<UIInput>().value;
        password2 = GameObject.Find("Input_Password2").GetComponent<UIInput>().value;

        if (password1 != string.Empty)
        {
            // The length rule counts the whole string: with a '|' past index 0 it needs 7
            // characters, otherwise 6, so "abcdef" passes but "abcde|" (length 6, '|' at 5) fails.
            if (password1.IndexOf('|') > 0 && password1.Length >= 7 || password1.IndexOf('|') <= 0 && password1.Length >= 6)
            {
                GameObject.Find("PasswordTip1").GetComponent<UILabel>().color = new Color(0, 255, 0);
                GameObject.Find("PasswordTip1").GetComponent<UILabel>().text = "输入密码正确";
            }
            else
            {
                GameObject.Find("PasswordTip1").GetComponent<UILabel>().color = new Color(255, 0, 0);
                GameObject.Find("PasswordTip1").GetComponent<UILabel>().text = "输入的密码不可小于6位";
            }
        }

        if (password2 != string.Empty)
        {

            // Both passwords are trimmed at '|' as in OnClick before comparing, so "abc|1" and
            // "abc|2" count as matching.
            if (password1.IndexOf('|') > 0)
            {
                password1 = password1.Substring(0, password1.IndexOf('|'));
            }

            if (password2.IndexOf('|') > 0)
            {
                password2 = password2.Substring(0, password2.IndexOf('|'));

            }

            if (password2 == password1)
            {
                GameObject.Find("PasswordTip2").GetComponent<UILabel>().color = new Color(0, 255, 0);
                GameObject.Find("PasswordTip2").GetComponent<UILabel>().text = "确认密码正确";
            }
            else
            {
                GameObject.Find("PasswordTip2").GetComponent<UILabel>().color = new Color(255, 0, 0);
                GameObject.Find("PasswordTip2").GetComponent<UILabel>().text = "与密码不符合";
            }
        }
    }

    #endregion
}
