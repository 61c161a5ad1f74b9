// Stands in for a room of the game server's TCP battle channel: its members, every object in
// it (the members' balls, split pieces, balls, items, bots) and the round clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Common;

namespace GameServer
{
    public class Room
    {
        public RoomData Data = new RoomData();
        public int MasterUserID;
        public List<TcpLink> Members = new List<TcpLink>();
        /// <summary>Actor id -> the object as the client's CreateObj_CMD reads it.</summary>
        public Dictionary<int, SceneObjectData> Objects = new Dictionary<int, SceneObjectData>();
        /// <summary>User id -> players eaten this round.</summary>
        public Dictionary<int, int> Kills = new Dictionary<int, int>();
        /// <summary>User id -> the biggest body size reached this round.</summary>
        public Dictionary<int, int> Biggest = new Dictionary<int, int>();
        public DateTime EndTime;
        public Timer RoundTimer;
        public bool Finished;

        public bool Running { get { return RoundTimer != null && !Finished; } }

        public int Remaining { get { return Math.Max(0, (int)Math.Ceiling((EndTime - DateTime.Now).TotalSeconds)); } }

        public void Send(IMapPacket packet, TcpLink except = null)
        {
            packet.MapID = Data.RoomID;
            foreach (TcpLink member in Members.ToArray())
            {
                if (member != except)
                {
                    member.Send(packet);
                }
            }
        }

        public int Get(int actorId, string key)
        {
            string value;
            return Objects[actorId].data.TryGetValue(key, out value) ? (int)float.Parse(value, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>Sets an actor's body size, keeping the owner's biggest size for the record.</summary>
        public void SetSize(int actorId, int size)
        {
            Objects[actorId].data["BodySize"] = size.ToString();
            int owner = Get(actorId, "UserID");
            if (owner != 0 && (!Biggest.ContainsKey(owner) || Biggest[owner] < size))
            {
                Biggest[owner] = size;
            }
        }
    }
}
