/*
 * Records, replays and sends a short voice message. Button starts and stops recording through
 * GameCtrl.OnRecording and keeps the returned string in TalkStr. Update drives the second counter
 * and slider from the Recording state and ends a recording on its own after ten seconds. PlayBtn
 * rebuilds an AudioClip from TalkStr and mutes scene audio until BreakSound runs. Send uploads
 * TalkStr and hides I.
 */
using UnityEngine;

public class UI_PlayTalk : MonoBehaviour {
    public UILabel UITime;
    public UISlider Slider;
    public enum Talk
    {
        None,
        Talk,
        SetTalk,
    }
    private AudioSource aud;
    public Talk Recording = Talk.None;
    public AudioClip Clip;
    public float TimeFl = 0.0f;
    public string TalkStr = string.Empty;
    public bool button = true;
    public GameObject I;
    public UILabel EndLabel;
	// Update is called once per frame
	void Update () {
        // The None state clears the display and timer on every frame.
        if (Recording == Talk.None)
        {
            UITime.text = string.Empty;
            Slider.value = 0.0f;
            TimeFl = 0.0f;
        }
        if (Recording == Talk.SetTalk)
        {
            TimeFl += Time.deltaTime;
            // Shows elapsed seconds rounded up: at TimeFl 0.3 the label shows 1 and the slider
            // 0.13, and the slider reaches 1.0 at 9 seconds.
            UITime.text = ((int)TimeFl+1).ToString();
            Slider.value = (TimeFl + 1) / 10;

            // Fires once (int)TimeFl + 1 reaches 11, which happens when TimeFl reaches 10 seconds,
            // and stops recording as the stop button would.
            if ((int)(TimeFl) + 1 >= 11)
            {
                GameCtrl gameCtrl = GameObject.FindObjectOfType<GameCtrl>();
                if (gameCtrl != null)
                {
                    TalkStr = gameCtrl.OnRecording(false, 10);
                    button = true;
                    EndLabel.text = "点击开始";
                    if (TalkStr == string.Empty)
                    {
                        TimeFl = 0;
                        Recording = Talk.None;
                        return;
                    }
                    
                }
                TimeFl = 0;
                Recording = Talk.None;
            }
        }
        if (Recording == Talk.Talk)
        {
            // With no clip, the Talk state waits without resetting. A missing AudioSource drops
            // the state back to None.
            if (Clip == null)
            {
                return;
            }
            if (aud == null)
            {
                Recording = Talk.None;
                return;
            }
            UITime.text = ((int)(aud.time) + 1).ToString();
            // The slider shows playback position as a fraction of the clip length.
            Slider.value = (aud.time + 1) / Clip.length;
        }

	}
    public void Button()
    {
        // button true means idle. Recording switches to SetTalk even when no GameCtrl exists, but
        // the label and the flag change only when one is found.
        if (button)
        {
            //开始录制
            Recording = Talk.SetTalk;
            GameCtrl gameCtrl = GameObject.FindObjectOfType<GameCtrl>();
            if (gameCtrl != null)
            {
                gameCtrl.OnRecording(true, 10);
                EndLabel.text = "点击结束";
                button = false;
            }
        }
        else
        {
            GameCtrl gameCtrl = GameObject.FindObjectOfType<GameCtrl>();
            if (gameCtrl != null)
            {
                TalkStr = gameCtrl.OnRecording(false, 10);
                print(TalkStr);
                EndLabel.text = "点击开始";
                button = true;
                // An empty result is treated as a recording too short to keep.
                if (TalkStr == string.Empty)
                {
                    GameGlobal.BuyCur("录制时间过短,无法上传", 0.5f);
                    TimeFl = 0;
                    Recording = Talk.None;
                    return;
                }
                Recording = Talk.None;
            }
        }
    }
    public void PlayBtn()
    {
        if (TalkStr == string.Empty)
        {
            return;
        }
        Recording = Talk.Talk;

        // TalkStr is decoded in three steps: from a JSON byte array, through decompression to a
        // JSON string, then into float samples. These become a mono clip at GameCtrl.SamplingRate.
        byte[] bytes = Newtonsoft.Json.JsonConvert.DeserializeObject<byte[]>(TalkStr);
        //把byte[]解压缩
        string json = Common.CompressHelper.DecompressString(bytes);

        float[] floatdata = Newtonsoft.Json.JsonConvert.DeserializeObject<float[]>(json);
        Clip = AudioClip.Create("a", floatdata.Length, 1, GameCtrl.SamplingRate, false);
        Clip.SetData(floatdata, 0);

        aud = GameGlobal.PlayClipAtPoint(Clip, 1.0f);
        GameGlobal.ScenesAudioSound.mute = true;
        // Invoke counts scaled time, so multiplying by timeScale makes the real wait equal the
        // clip length. At timeScale 0.5, a 4-second clip gives a 2-second delay, which is 4 real
        // seconds. The 0.01 floor keeps the delay above zero.
        Invoke("BreakSound", Clip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f));
    }
    public void BreakSound()
    {
        // Restores the mute state from the GameGlobal.Music setting instead of always unmuting.
        GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
    }
    /// <summary>
    /// 发送
    /// </summary>
    public void Send()
    {
        if (TalkStr == string.Empty)
        {
            return;
        }
        Global.Send(new MiteVia.PK_Set_TalkStr_MiteVia_CMD { TalkStr = TalkStr }, true);

        I.SetActive(false);
    }
}
