/*
 * On click, writes a prompt into the ErrorID label when the PlayernameTxt label is empty;
 * otherwise it does nothing.
 */
using UnityEngine;


public class RegistCheck_2 : MonoBehaviour
{

    #region 创建角色

    void OnClick()
    {
        string playername = GameObject.Find("PlayernameTxt").GetComponent<UILabel>().text;
        
        if (playername == string.Empty)
        {
            GameObject.Find("ErrorID").GetComponent<UILabel>().text = "请输入昵称";
            return;
        }
    }

    #endregion
}
