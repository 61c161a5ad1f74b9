/*
 * Plain serializable records shared across the game: scene objects, chat lines, friends, rooms,
 * daily sign-in, skills, team layouts, expiry timers and offline sports slots. The Copy methods
 * merge string dictionaries key by key instead of replacing them, so keys that exist only in the
 * target survive. RoomData has its own binary format, and Read must mirror Write field for field.
 * SignData and TimeData compare stored times with DateTime.Now, which is local time, and their
 * ToLocalTime methods convert loaded values before those checks.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Common
{
    [Serializable]
    public class SceneObjectData
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();

        /// <summary>
        /// Merges keys from the other object and overwrites them, keeping keys that exist only
        /// here.
        /// </summary>
        public void Copy(SceneObjectData other)
        {
            // Unlike ItemDataBase.Copy there is no null check, so a null argument throws
            // NullReferenceException when other.data is read.
            foreach (string key in other.data.Keys)
            {
                data[key] = other.data[key];
            }
        }
    }

    [Serializable]
    public class DropLinePlayerData
    {
        public DateTime time = DateTime.MinValue;
        public Dictionary<string, string> data = new Dictionary<string, string>();
    }

    [Serializable]
    public class ChatItem : IData
    {
        /// <summary>
        /// No initializer, so a new ChatItem starts with the ChatChannel value whose underlying
        /// number is 0.
        /// </summary>
        public ChatChannel channel;
        public string targetPlayerName = "";
        public string talker = "";
        public string text = "";
        public string HeadImgName = "";
        public int Level = 0;
        public int AttackPower = 0;
    }

    [Serializable]
    public class FriendCenterData : IData
    {
        public int _id = 0;
        public int level = 0;
        public string playername = "";
        public bool isOnline = false;
        public int AttackPower = 0;
    }

    [Serializable]
    public class FriendData : IData
    {
        public int userId = 0;
        public string name = "";
        public FriendType friendType = FriendType.GoodFriend;
    }

    [Serializable]
    public class RoomData : IData
    {
        public int RoomID = 0;
        public string ShowName = "";
        public string MapName = "";
        public string Password = "";
        public int CurPeopleNum = 0;
        public int MaxPeopleNum = 0;
        public bool IsItem = false;
        /// <summary>
        /// CanIn defaults to true and is neither written nor read by the binary format, so a
        /// freshly read RoomData reports true unless set elsewhere.
        /// </summary>
        public bool CanIn = true;
        public RoomType roomType = RoomType.Type_Null;
        public string RoomCreateType = "";
        public string PlayerInfoStr = "";
        public int GuildID = 0;

        public int Level = 0;

        /// <summary>
        /// Free-form extra room properties, merged by Copy and sent with a count prefix by Write.
        /// </summary>
        public Dictionary<string, string> data = new Dictionary<string, string>();

        /// <summary>
        /// Leaves RoomID and PlayerInfoStr unchanged, and merges data instead of replacing it.
        /// </summary>
        public void Copy(RoomData otherRoomData)
        {
            ShowName = otherRoomData.ShowName;
            MapName = otherRoomData.MapName;
            Password = otherRoomData.Password;
            CurPeopleNum = otherRoomData.CurPeopleNum;
            MaxPeopleNum = otherRoomData.MaxPeopleNum;
            IsItem = otherRoomData.IsItem;
            CanIn = otherRoomData.CanIn;
            roomType = otherRoomData.roomType;
            RoomCreateType = otherRoomData.RoomCreateType;
            GuildID = otherRoomData.GuildID;
            Level = otherRoomData.Level;

            foreach (string key in otherRoomData.data.Keys)
            {
                data[key] = otherRoomData.data[key];
            }
        }

        /// <summary>
        /// Must read fields in exactly the order Write writes them. CanIn is not serialized and
        /// keeps its current value.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            // Existing data entries are not cleared first, so keys already present and absent from
            // the stream stay after reading.
            RoomID = reader.ReadInt32();
            ShowName = reader.ReadString();
            MapName = reader.ReadString();
            Password = reader.ReadString();
            CurPeopleNum = reader.ReadInt32();
            MaxPeopleNum = reader.ReadInt32();
            IsItem = reader.ReadBoolean();
            // RoomType travels as one byte, so enum values must stay within 0 to 255.
            roomType = (RoomType)reader.ReadByte();
            RoomCreateType = reader.ReadString();
            PlayerInfoStr = reader.ReadString();
            GuildID = reader.ReadInt32();
            Level = reader.ReadInt32();

            // A zero or negative count reads no pairs.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string szKey = reader.ReadString();
                string szValue = reader.ReadString();
                // Indexer assignment lets a repeated key overwrite an earlier one, so with pairs
                // (a,1) then (a,2) the result is a=2.
                data[szKey] = szValue;
            }
        }

        public void Write(BinaryWriter writer)
        {
            // BinaryWriter writes each string with a length prefix and throws
            // ArgumentNullException on a null string, so every string field must be non-null, as
            // the "" initializers ensure by default.
            writer.Write(RoomID);
            writer.Write(ShowName);
            writer.Write(MapName);
            writer.Write(Password);
            writer.Write(CurPeopleNum);
            writer.Write(MaxPeopleNum);
            writer.Write(IsItem);
            // The cast keeps only the low 8 bits in the default unchecked context, so an enum
            // value of 300 would be written, and later read, as 44.
            writer.Write((byte)roomType);
            writer.Write(RoomCreateType);
            writer.Write(PlayerInfoStr);
            writer.Write(GuildID);
            writer.Write(Level);

            // A count prefix lets Read know how many key and value pairs follow.
            writer.Write(data.Count);
            foreach (KeyValuePair<string, string> kv in data)
            {
                writer.Write(kv.Key);
                writer.Write(kv.Value);
            }
        }
    }

    [Serializable]
    public class SignData : IData
    {
        public DateTime LastTime = DateTime.Now;
        public int RepairSignNum = 0;
        /// <summary>
        /// One byte per day of the month, where 1 means signed.
        /// </summary>
        public byte[] SignList = new byte[31];//签到列表

        /// <summary>
        /// Counts only bytes equal to exactly 1, so a list starting 1, 2, 1 and then zeros gives 2.
        /// </summary>
        public int GetSignNum()
        {
            int Num = 0;

            foreach (byte nSignState in SignList)
            {
                if (nSignState == 1)
                    Num++;
            }

            return Num;
        }

        /// <summary>
        /// Marks every day before today as signed, so on day 5 the indices 0 to 3 are set to 1.
        /// </summary>
        public void Reset()
        {
            LastTime = DateTime.Now;
            RepairSignNum = 0;

            // Day of month runs from 1 to 31: on day 1 every entry becomes 0, and on day 31
            // indices 0 to 29 become 1 while index 30 becomes 0.
            int iNowDay = DateTime.Now.Day;
            for (int i = 0; i < SignList.Length; i++)
            {
                if (i < iNowDay - 1)
                {
                    SignList[i] = 1;
                }
                else
                {
                    SignList[i] = 0;
                }
            }
        }

        /// <summary>
        /// Unlike Reset, no earlier days are marked, so GetSignNum returns 0 afterwards.
        /// </summary>
        public void ClearAll()
        {
            LastTime = DateTime.Now;
            RepairSignNum = 0;
            for (int i = 0; i < SignList.Length; i++)
            {
                SignList[i] = 0;
            }
        }

        /// <summary>
        /// True only on the 1st of the month when some sign is recorded and LastTime falls in
        /// another month on a different day.
        /// </summary>
        public bool HaveReset()
        {
            DateTime now = System.DateTime.Now;
            if (now.Day == 1 && GetSignNum() > 0)
            {
                // On the 1st, LastTime.Day differing from now.Day means LastTime was not itself a
                // 1st. On March 1 a LastTime of February 20 gives true, while a LastTime of
                // February 1 gives false.
                if (LastTime.Month != now.Month && LastTime.Day != now.Day)
                {
                    return true;
                }
            }
            return false;
        }

        public void ToLocalTime()
        {
            LastTime = LastTime.ToLocalTime();
        }
    }

    [Serializable]
    public class SkillData : IData
    {
        public int DefId = 0;//技能配置ID
        public int Level = 0;//技能等级
    }

    [Serializable]
    public class TeamPos : IData
    {
        /// <summary>
        /// The -1 default means no machine is assigned, so IsHave(-1) is true for an unassigned
        /// position.
        /// </summary>
        public int MachineIndex = -1;//武器所在Index
        public int pos = 0;//阵位

        public bool IsHave(int iMachineIndex)
        {
            return iMachineIndex == MachineIndex;
        }
    }

    [Serializable]
    public class TeamData : IData
    {
        public int TeamID = 0;//编队ID
        public string TeamName = "";//编队名称
        public int TeamKindID = 0;//放置ID
        public int FirstAttackerIndex = 0;//放置当前攻击者位置

        public List<TeamPos> TeamPosList = new List<TeamPos>();

        /// <summary>
        /// True when any position holds the index; because unassigned positions keep -1, IsHave(-1)
        /// succeeds whenever one position is still empty.
        /// </summary>
        public bool IsHave(int iMachineIndex)
        {
            foreach (TeamPos team in TeamPosList)
            {
                if (team.IsHave(iMachineIndex))
                    return true;
            }
            return false;
        }
    }

    [System.Serializable]
    public class TimeData : IData
    {
        public DateTime UseTimer = DateTime.MinValue;

        /// <summary>
        /// Zero or negative minutes leaves the current expiry unchanged.
        /// </summary>
        public void SetUseTimer(int UseTime)
        {
            if (UseTime <= 0)
                return;
            // The expiry is set from local time, so 30 gives 30 minutes after the call.
            UseTimer = DateTime.Now.AddMinutes(UseTime);
        }

        /// <summary>
        /// The MinValue check compares against its local-time form, so it only matches after
        /// ToLocalTime has been applied.
        /// </summary>
        public bool IsTimeToDelete()
        {
            if (UseTimer == DateTime.MinValue.ToLocalTime())
                return false;
            else
            {
                // DateTime subtraction ignores Kind, so UseTimer must already be local time to
                // compare correctly. Expiry is strict: a timer equal to Now gives zero seconds and
                // returns false.
                var temp = System.DateTime.Now - UseTimer;
                if (temp.TotalSeconds > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public void ToLocalTime()
        {
            UseTimer = UseTimer.ToLocalTime();
        }

        public void Copy(TimeData otherTimeData)
        {
            if (otherTimeData == null)
                return;

            UseTimer = otherTimeData.UseTimer;
        }
    }

    [Serializable]
    public class UnLineSportsData : IData
    {
        public int SportID = 0;
        public int UserID = 0;
        public string PlayerName = "";
        public int Level = 0;
        public int AttackPower = 0;
        public int MachineDefID = 0;
        /// <summary>
        /// Clear restores this same -1 default, matching the field initializers.
        /// </summary>
        public int PlayerIndex = -1;

        /// <summary>
        /// Keeps SportID, which identifies the slot.
        /// </summary>
        public void Clear()
        {
            UserID = 0;
            PlayerName = "";
            Level = 0;
            AttackPower = 0;
            MachineDefID = 0;
            PlayerIndex = -1;
        }

        /// <summary>
        /// SportID is left unchanged, as in Clear, and a null target throws because there is no
        /// null check.
        /// </summary>
        public void Copy(UnLineSportsData target)
        {
            UserID = target.UserID;
            PlayerName = target.PlayerName;
            Level = target.Level;
            AttackPower = target.AttackPower;
            MachineDefID = target.MachineDefID;
            PlayerIndex = target.PlayerIndex;
        }
    }
}
