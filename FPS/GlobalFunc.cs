/*
 * Keeps a static registry that maps a packet type number to a template packet, and turns a
 * received frame back into a packet object. RegPacket must run before Read or Create. It runs
 * Common's registration, then hands this assembly, the bounds 5001 and 5021 and the PacketType
 * type to PackTool. Last, RegAll fills the registry with a template of each listed packet class.
 * Read skips the four-byte length prefix, reads a 16-bit type, clones the matching template with
 * CreateInstance and lets the clone read its own fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Net.Sockets;

namespace FPS
{
    /// <summary>
    /// 全局构件
    /// </summary>
    public static class GlobalFunc
    {
        /// <summary>
        /// 协议模板列表
        /// </summary>
        static Dictionary<int, Common.IMapPacket> templates = new Dictionary<int, Common.IMapPacket>();

        /// <summary>
        /// 包头类型转化为类型模板
        /// </summary>
        /// <param name="type">包头类型</param>
        /// <returns>类型模板</returns>
        public static Common.IMapPacket Create(int type)
        {
            // A new instance is returned on each call, so the stored template itself is never
            // handed out or filled. A type that was never registered throws PacketExecption.
            if (templates.ContainsKey(type)) return templates[type].CreateInstance();
            else throw new Common.PacketExecption("未注册的包类型！");
        }
        /// <summary>
        /// 从IO读取流解析出一个包
        /// </summary>
        public static Common.IMapPacket Read(BinaryReader reader)
        {
            //生成包
            reader.BaseStream.Position = 4;
            // type is declared outside the try so the error text can name it, and it stays 0 if
            // the stream ends before the type is read. Reading starts at absolute position 4, so
            // the stream must hold the length prefix at offset 0 with the type right after it.
            short type = 0;
            try
            {
                type = reader.ReadInt16();
                Common.IMapPacket packet = Create(type);
                packet.Read(reader);
                return packet;
            }
            catch (System.IO.EndOfStreamException e)
            {
                // Only end-of-stream and format errors are wrapped here. Other exceptions pass
                // through unchanged, including the unregistered-type PacketExecption from Create.
                throw new Common.PacketExecption("包解析错误！" + type + e.ToString());
            }
            catch (System.FormatException e)
            {
                throw new Common.PacketExecption("包解析错误！" + type + e.ToString());
            }
        }

        static void RegAll()
        {
            Regist(new PK_FPS_BattleEnter_SYN());
            Regist(new PK_FPS_BattleEnter_ACK());
            Regist(new PK_FPS_BattleLeave_CMD());
            Regist(new PK_FPS_Damage_BRD());
            Regist(new PK_FPS_BattleCreate_SYN());
            Regist(new PK_FPS_BattleCreate_ACK());
            Regist(new PK_FPS_BattleGetList_SYN());
            Regist(new PK_FPS_BattleGetList_ACK());
            Regist(new PK_FPS_CreateObj_CMD());
            Regist(new PK_FPS_Move_BRD());
            Regist(new PK_FPS_JoinRoomRand_CMD());
            Regist(new PK_FPS_RemoveObj_CMD());
            Regist(new PK_FPS_UpdateDateInfo_CMD());
            Regist(new PK_FPS_VideoChat_CMD());
            Regist(new PK_FPS_EatOtherPlayer_CMD());
            Regist(new PK_FPS_UpdateTime_CMD());
            Regist(new PK_FPS_RoomFinish_CMD());
            Regist(new PK_FPS_Global_CMD());
            Regist(new PK_FPS_AnimationUpdate_CMD());

        }

        /// <summary>
        /// 向协议工厂注册一个包
        /// </summary>
        static void Regist(Common.IMapPacket packet)
        {
            // A second template with the same type replaces the first.
            templates[packet.type] = packet;
        }
        public static void RegPacket()
        {
            Common.GlobalDefine.RegPacket();

            string assemblyName = "FPS";
            Assembly assembly = Assembly.GetExecutingAssembly();
            int startIndex = 5001;
            int endIndex = 5021;
            Type typeObj = typeof(Common.PacketType);

            Common.PackTool.RegAllPack(assemblyName,assembly,startIndex,endIndex,typeObj);
            // RegAll runs after PackTool, so the classes listed in RegAll are registered last.
            RegAll();
        }

        /// <summary>
        /// 最后一条出错信息
        /// </summary>
        public static string ErrorStr = "";

        public static string LoginCode = "LOGIN_CODE_PLACEHOLDER";

        public static int InitBufferSize = 1024 * 10;
        /// <summary>
        /// 10240 bytes by default. It sizes both DynamicBufferManagers and the raw Buffer in
        /// SyncSocketInvokeElement, so it also caps the body length that Recv accepts.
        /// </summary>
        public static int ReceiveBufferSize = 1024 * 10;
        /// <summary>
        /// 60000 ms, applied to both the send and the receive timeout of every TcpClient that
        /// SyncSocketInvokeElement creates.
        /// </summary>
        public static int SocketTimeOutMS = 60 * 1000 * 1;

    }
}
