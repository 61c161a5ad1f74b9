/*
 * Holds client-wide static state and the outgoing packet path. Send stamps a packet with the user,
 * player index and room according to the interfaces it implements, wraps its JSON in a PK_JsonPack
 * envelope tagged with GameType, and hands the string to the scene's GameCtrl. The other helpers
 * scale sample arrays between float and short and call methods on the current Android activity.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Timers;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

using Common;

using UnityEngine;
using Newtonsoft.Json;
public static class Global
{
    public static int RoomID = 0;
    public static bool IsLogin = false;
    public static Common.ClientConfig Config = new Common.ClientConfig();
    public static ActionManager actionManager = new ActionManager();
    public static string GameType = "MiteVia";
    //配置加载
    public static void LoadConfig()
    {
        // A missing ClientConfig asset makes Resources.Load return null, so reading asset.text
        // throws; on success the deserialized object replaces the default Config.
        TextAsset asset = (TextAsset)Resources.Load("ClientConfig", typeof(TextAsset));
        XmlSerializer xml = new XmlSerializer(typeof(Common.ClientConfig));
        StringReader reader = new StringReader(asset.text);
        Config = (Common.ClientConfig)xml.Deserialize(reader);
    }

    public static void Send(Common.IPacket packet, bool IsCreateUI = true)
    {
        // Fields are stamped before serialization so they appear in the JSON; a packet
        // implementing several of these interfaces gets each one filled.
        if (packet is Common.IUserPacket)
        {
            Common.IUserPacket p = (Common.IUserPacket)packet;
            p.userID = MiteVia.Hero.playerData._id;
			MiteVia.GlobalFunc.SetCode(p);
        }
        if (packet is Common.IRPG_Packet)
        {
            Common.IRPG_Packet p = (Common.IRPG_Packet)packet;
            p.PlayerIndex = GameGlobal.PlayerIndex;
        }
        if (packet is Common.IMapPacket)
        {
            Common.IMapPacket p = (Common.IMapPacket)packet;
            p.MapID = RoomID;
        }
        // Must run before packet.type is copied into the envelope.
        PackTool.SetPackType(packet);

        PK_JsonPack JsPack = new PK_JsonPack();

        JsPack.type = packet.type;
        JsPack.GameType = GameType;
        // The packet is serialized separately and carried as a string, so the wire form is JSON
        // nested inside a JSON string field.
        JsPack.JsonStr = JsonConvert.SerializeObject(packet);

        string JsPackStr = JsonConvert.SerializeObject(JsPack);

        GameObject.FindObjectOfType<GameCtrl>().Send(JsPackStr);
    }

    #region Const/Function Variables
    //将float型转为short型（压缩）
    public static void ToShortArray(this float[] input, short[] output)
    {
        if (output.Length < input.Length)
        {
            throw new System.ArgumentException("in: " + input.Length + ", out: " + output.Length);
        }
        for (int i = 0; i < input.Length; i++)
        {
            // Scales by 32767 and truncates: 0.5 gives 16383, -1.0 gives -32767, and 1.5 (49150)
            // is clamped to 32767.
            output[i] = (short)Mathf.Clamp((int)(input[i] * short.MaxValue), short.MinValue, short.MaxValue);
        }
    }

    //将压缩后的short型还原为float型
    public static void ToFloatArray(this short[] input, float[] output, int length)
    {
        if (output.Length < length || input.Length < length)
        {
            throw new System.ArgumentException();
        }
        for (int i = 0; i < length; i++)
        {
            // 16383 maps back to about 0.49998, so a round trip loses a little precision.
            output[i] = input[i] / (float)short.MaxValue;
        }
    }


    //!!!!!!!!与以上代码作用相同（压缩）!!!!!!!!!!!!
    public static short[] ALawCompress(float[] input, int length)
    {
        short[] output = new short[length];
        // When length exceeds input.Length the extra entries stay zero.
        for (int i = 0; i < length && i < input.Length; i++)
        {
            int value = (int)(input[i] * short.MaxValue);
            output[i] = (short)Mathf.Clamp(value, short.MinValue, short.MaxValue);
        }
        return output;
    }

    //!!!!!!!!与以上代码作用相同（解压缩）!!!!!!!!!!!!
    public static float[] ALawDecompress(short[] input, int length)
    {
        float[] output = new float[length];
        for (int i = 0; i < length && i < input.Length; i++)
        {
            output[i] = input[i] / (float)short.MaxValue;
        }
        return output;
    }
    #endregion

    #region Android 
    public static void callAndroidJava(string methodName, params object[] args)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(methodName, args);
        jo.Dispose();
        jc.Dispose();
        Debug.Log(methodName + " Called");
    }

    #endregion
}
