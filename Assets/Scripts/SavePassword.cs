/*
 * At start, fills the username and server name labels from the "username" and "serverName"
 * PlayerPrefs keys.
 */
using UnityEngine;
using MiteVia;

public class SavePassword : MonoBehaviour
{
    public GameObject UsernameTxt = null;

    public UILabel ServerName = null;

    void Start()
    {
        UsernameTxt.GetComponent<UILabel>().text = PlayerPrefs.GetString("username");
        ServerName.text = PlayerPrefs.GetString("serverName");
    }

    void OnClick()
    {

    }
}
