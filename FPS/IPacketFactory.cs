/*
 * Frames a packet as a four-byte length, a type and the packet's own fields, and parses such
 * frames back out of a stream. The length counts itself, so a frame that starts at offset s with
 * length n ends at s + n. IPacketFactory holds the framing checks: Next handles a receive buffer
 * that may end in a partial frame, and SlimNext handles nested frames that must be complete.
 * PacketFactory keeps its own template table and dispatches on the type. It can also append a
 * four-byte checksum after the fields when writeEncrypt or readEncrypt is set.
 */
using System;
using System.Collections.Generic;
using Common;
using System.IO;
using System.Security.Cryptography;

namespace FPS
{
    /// <summary>
    /// 协议包类型工厂类
    /// </summary>
    public abstract class IPacketFactory
    {
        /// <summary>
        /// These are the mixing tables for PacketFactory.Hash, and both ends must use the same
        /// values or every checksum comparison fails. Hash indexes ebytes up to j + 3 = 6 and eints
        /// up to index 3.
        /// </summary>
        protected byte[] ebytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        protected UInt32[] eints = new UInt32[] { 0x67452301, 0xefcdab89, 0x98badcfe, 0x10325476 };

        /// <summary>
        /// The two flags act on each direction independently. A reader with readEncrypt set expects
        /// the four trailing checksum bytes that only a writer with writeEncrypt set produces;
        /// without them the end-position check or the checksum comparison fails.
        /// </summary>
        public bool readEncrypt = false;
        public bool writeEncrypt = false;

        /// <summary>
        /// 将协议包写入写出流
        /// </summary>
        /// <param name="writer">写出流</param>
        /// <param name="packet">包模板</param>
        /// <returns>瞬时大小</returns>
        public abstract int Write(BinaryWriter writer, IMapPacket packet);
        /// <summary>
        /// 从读取流读取一个包
        /// </summary>
        /// <param name="reader">读取流</param>
        /// <returns>协议包</returns>
        protected abstract IMapPacket Read(BinaryReader reader);
        /// <summary>
        /// 注册一个新包
        /// </summary>
        /// <param name="packet">包头模板</param>
        public abstract void Regist(IMapPacket packet);

        /// <summary>
        /// 为元包读取使用
        /// 从流中读取一个封包 只读取一层
        /// 非线程安全
        /// </summary>
        /// <param name="reader">读取流</param>
        /// <returns>封包</returns>
        public IMapPacket SlimNext(BinaryReader reader, int endPos)
        {

            int startPos = (int)reader.BaseStream.Position;

            // An empty range returns null and leaves the position untouched, which ends a caller's
            // loop over nested frames.
            if (startPos == endPos)
                return null;
            // Unlike Next, SlimNext never reports a partial frame. Fewer than six bytes, a frame
            // running past endPos, or a Read that stops short of the stated end all throw.
            if (startPos + 6 > endPos)
                throw new PacketExecption("Meta包解析错误！");

            //包长度
            int len = reader.ReadInt32();
            // Example: at startPos 40 with len 20, the frame must end at 60; with endPos 55 this
            // throws.
            if (startPos + len > endPos)
            {
                throw new PacketExecption("Meta包解析错误！");
            }

            //生成包
            IMapPacket packet = Read(reader);
            // Confirms that the packet's Read consumed exactly the bytes its length claims.
            if (reader.BaseStream.Position != startPos + len)
                throw new PacketExecption("Meta包解析错误！");

            return packet;
        }

        /// <summary>
        /// 从流中读取一个封包
        /// 非线程安全
        /// </summary>
        /// <param name="reader">读取流</param>
        /// <param name="endPos">流终点</param>
        /// <param name="cursor">从流中进行完整包读取到的位置</param>
        /// <returns>封包</returns>
        public IMapPacket Next(BinaryReader reader, int endPos,ref int cursor)
        {
            // cursor reports how far complete frames have been consumed; the incomplete-data
            // branches below set it to endPos.
            int startPos = (int)reader.BaseStream.Position;

            // Every byte has been consumed, so the stream is rewound to 0 and cursor is reset,
            // letting the buffer be filled again from its start.
            if (startPos == endPos)
            {
                //指针归位
                reader.BaseStream.Position = 0;
                cursor = 0;
                return null;
            }
            // Fewer than six bytes remain: four of length plus the two of type that Read takes.
            // The position is left at startPos and cursor becomes endPos.
            if (startPos + 6 > endPos)
            {
                //需要包无结尾字符 不可处理 只可使用类型封包
                cursor = endPos;
                return null;
            }

            //包长度
            int len = reader.ReadInt32();
            // Example: startPos 100 with len 30 and endPos 120 means ten bytes are still missing.
            // The reader is moved back to 100 so the length can be read again later, and cursor
            // becomes endPos.
            if (startPos + len > endPos)
            {
                //判定当前包不完整 丢弃数据 干掉非完整包位置
                reader.BaseStream.Position = startPos;
                cursor = endPos;
                return null;
            }

            //生成包
            IMapPacket packet = Read(reader);
            // A mismatch means the packet's Read and the sender's Write disagree on the fields.
            // The message gives the packet type, the reader position, startPos and the length.
            if (reader.BaseStream.Position != startPos + len)
                throw new PacketExecption("包解析错误！ " + packet.GetType() + " reader.BaseStream.Position = " + reader.BaseStream.Position + " startPos = " + startPos + " size = " + len);

            return packet;

        }

    }

    /// <summary>
    /// 基本协议工厂类
    /// </summary>
    public sealed class PacketFactory : IPacketFactory
    {
        /// <summary>
        /// Each PacketFactory fills its own template table with the same classes that
        /// GlobalFunc.RegAll registers. A new packet class must be added to both lists to be parsed
        /// on both paths.
        /// </summary>
        public PacketFactory()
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
        /// 协议模板列表
        /// </summary>
        private Dictionary<int, IMapPacket> templates = new Dictionary<int, IMapPacket>();
        /// <summary>
        /// 注册一个新包
        /// </summary>
        /// <param name="packet">包头模板</param>
        public override void Regist(IMapPacket packet)
        {
            // Keyed by type; a later template with the same type replaces the earlier one.
            templates[packet.type] = packet;
        }

        /// <summary>
        /// 包头类型转化为类型模板
        /// </summary>
        /// <param name="type">包头类型</param>
        /// <returns>类型模板</returns>
        public IMapPacket Create(int type)
        {
            // Clones the template with CreateInstance, so each parsed packet is a new object.
            if (templates.ContainsKey(type)) return templates[type].CreateInstance();
            else throw new PacketExecption("未注册的包类型！");
        }

        private void EWrite(BinaryWriter writer,IMapPacket packet)
        {
            int startPos = (int)writer.BaseStream.Position;
            packet.Write(writer);
            int ePos = (int)writer.BaseStream.Position;
            int len = ePos - startPos;
            // The fields are read back from the writer's own stream, so that stream must be
            // readable and seekable.
            writer.BaseStream.Position = startPos;
            // The four spare bytes leave room for the up to three padding bytes that Hash writes
            // past len.
            byte[] buffer = new byte[len + 4];
            writer.BaseStream.Read(buffer, 0, len);

            uint hash = Hash(buffer, len);
            writer.BaseStream.Position = ePos;
            // The checksum follows the fields inside the frame, because Write measures the length
            // only after EWrite returns.
            writer.Write(hash);
            
        }
        private uint Hash(byte[] buffer,int count)
        {
            // Pads the data to whole four-byte words. For count 6 the remainder is 2, so buffer[6]
            // gets (byte)6, buffer[7] gets (byte)23 (17 + 6), and count becomes 8.
            int remainder = count % 4;
            int i;
            if(remainder != 0)
            {
                for(i = 0;i < 4 - remainder;i++)
                    buffer[count + i] = (byte)(i * 17 + count);
                count += 4 - remainder;
            }
            // uint sums wrap on overflow unless checked arithmetic is enabled. Four passes, j = 0
            // to 3, each run over every word, mix its bytes with ebytes[j..j+3] and then XOR in
            // eints[j]. A zero-length body skips every loop and yields 0.
            uint sum = 0;
            int j;
            for (j = 0; j < 4; j++)
            {
                for (i = 0; i < count / 4; i++)
                {
                    byte b1 = buffer[4 * i];
                    byte b2 = buffer[4 * i + 1];
                    byte b3 = buffer[4 * i + 2];
                    byte b4 = buffer[4 * i + 3];
                    sum += (uint)(b1 ^ ebytes[j]) * ebytes[j + 1] + (uint)(b2 ^ ebytes[j+1]) * ebytes[j + 2];
                    sum += (uint)(b3 ^ ebytes[j + 2]) * ebytes[j + 3] + (uint)(b4 ^ ebytes[j + 3]) * ebytes[j];
                    sum ^= eints[j];
                }
            }
            return sum;
        }
        /// <summary>
        /// 将一个包按照写入流的方式处理
        /// 非线程安全
        /// </summary>
        public override int Write(BinaryWriter writer, IMapPacket packet)
        {
            //定位
            int startPos = (int)writer.BaseStream.Position;
            // A zero reserves the length field and is overwritten once the frame size is known.
            writer.Write(0);

            //写入头
            writer.Write(packet.type);
            if (writeEncrypt)
                EWrite(writer, packet);
            else
                packet.Write(writer);

            //回位 写入长度
            int endPos = (int)writer.BaseStream.Position;
            // len runs from the start of the length field to the end of the frame, so it counts
            // the four length bytes, the type, the fields and any checksum.
            int len = endPos - startPos;
            writer.BaseStream.Position = startPos;
            writer.Write(len);
            
            //归位
            writer.BaseStream.Position = endPos;

            // Returns the full frame size and leaves the writer at the frame's end, so frames can
            // be written back to back.
            return len;
        }
        private void ERead(BinaryReader reader, IMapPacket packet)
        {
            int startPos = (int)reader.BaseStream.Position;
            packet.Read(reader);
            int ePos = (int)reader.BaseStream.Position;
            int len = ePos - startPos;
            // The fields are read first and their bytes are then read again from the stream for
            // hashing. The packet's Read must therefore consume exactly the bytes its Write
            // produced.
            reader.BaseStream.Position = startPos;
            byte[] buffer = new byte[len + 4];
            reader.BaseStream.Read(buffer, 0, len);

            uint hash = Hash(buffer, len);
            reader.BaseStream.Position = ePos;

            // These are the four trailing bytes that EWrite appended; any difference from the
            // local hash throws.
            uint sentHash = reader.ReadUInt32();
            if (hash != sentHash)
                throw new PacketExecption("包解析错误！");
        }
        /// <summary>
        /// 从读取流中解析出一个包
        /// 非线程安全
        /// Stream 读取流
        /// </summary>
        protected override IMapPacket Read(BinaryReader reader)
        {
            //生成包
            short type = 0;
            try
            {
                // The type is read as a 16-bit value right after the length field, which Next or
                // SlimNext has already consumed.
                type = reader.ReadInt16();
                IMapPacket packet = Create(type);
                if(readEncrypt)
                    ERead(reader,packet);
                else
                    packet.Read(reader);
                return packet;
            }
            catch (System.IO.EndOfStreamException e)
            {
                // Only end-of-stream and format errors are wrapped. A checksum mismatch or an
                // unknown type propagates as its own PacketExecption.
                throw new PacketExecption("包解析错误！" + type + e.ToString());
            }
            catch (System.FormatException e)
            {
                throw new PacketExecption("包解析错误！" + type + e.ToString());
            }
        }
    }
}
