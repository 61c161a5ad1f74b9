/*
 * Settings panel that copies the music, sound and personal flags from GameGlobal into its toggles
 * on Awake. It writes changes back to GameGlobal and to PlayerPrefs as 0/1 ints. Player movement
 * is blocked through UI_PlayerShow.IsCanMove while the panel is open, and Close restores it. Out
 * returns to the Login scene and closes the socket. GetBool reads the stored flags back,
 * defaulting to true.
 */
using UnityEngine;

public class UI_Settings : MonoBehaviour
{

    public UIToggle Muisc, Audio,Toogle_1;

    void Awake()
    {
        Muisc.value = GameGlobal.Music;
        Audio.value = GameGlobal.Sound;
        UI_PlayerShow.IsCanMove = false;


        // Only a stored 1 turns personal mode on here; any other value leaves
        // GameGlobal.IsPersonal and the toggle as they were.
        if (PlayerPrefs.GetInt("IsPersonal") == 1)
        {
            GameGlobal.IsPersonal = true;
            Toogle_1.value = true;
        }

    }


    public void Toggle_Personal(UIToggle obj)
    {
        GameGlobal.IsPersonal = obj.value;

        PlayerPrefs.SetInt("IsPersonal", obj.value ? 1 : 0);

    }


    public void Button_Personal()
    {
        GameGlobal.BuyCur("功能暂未开放", 0.5f);
    }

    public void Close()
    {
        Destroy(this.gameObject);
        UI_PlayerShow.IsCanMove = true;
    }

    public void Btn1()
    {
        GameGlobal.Music = !GameGlobal.Music;
        SetBool(GameGlobal.Music, "Music");
    }


    public void Btn2()
    {
        GameGlobal.Sound = !GameGlobal.Sound;
        SetBool(GameGlobal.Sound, "Sound");


    }

    public void ToggleSound(UIToggle Obj)
    {
        if (Obj == null)
            return;
        GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
    }

    public void ToggleMusic(UIToggle Obj)
    {
        if (Obj == null)
            return;
        GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
    }
    public void SetBool(bool IsOn, string Key)
    {

        if (IsOn)
        {
            PlayerPrefs.SetInt(Key, 1);
        }
        if (!IsOn)
        {
            PlayerPrefs.SetInt(Key, 0);
        }

    }

    public void Out()
    {
        Global.IsLogin = false;
        GameGlobal.LoadLevel("Login");
        WebSocketClient.Close();
        GameGlobal.SceneName = "Login";
    }

    /// <summary>
    /// A missing key counts as on, so a first run has the flag enabled; only a stored 0 gives
    /// false, and any other stored int gives true.
    /// </summary>
    public static bool GetBool(string Key)
    {
        if (PlayerPrefs.HasKey(Key))
        {
            if (PlayerPrefs.GetInt(Key) == 0)
            {
                return false;
            }
            return true;
        }
        else
        {
            return true;
        }
    }

}
