/*
 * On click, reads the username and server name labels and stops if either is empty. Otherwise it
 * saves the username under "username", sends a login packet carrying only the username, and
 * destroys this object.
 */
using UnityEngine;

using MiteVia;

public class LoginEnter : MonoBehaviour
{

    void OnClick()
    {
        string Username = GameObject.Find("UsernameTxt").GetComponent<UILabel>().text;
        string ServerName = GameObject.Find("ServerName").GetComponent<UILabel>().text;

        if (Username == string.Empty) return;

        if (ServerName == string.Empty) return;

        PlayerPrefs.SetString("username", Username);

        PK_Login_MiteVia_SYN loginSyn = new PK_Login_MiteVia_SYN();
        loginSyn.username = Username;

        Global.Send(loginSyn, true);

        Destroy(gameObject);
    }


}
