// Stands in for the game's server: its in-memory state, shared by the channels. Whoever touches it
// holds State.Lock.
using System;
using System.Collections.Generic;
using Common;
using MiteVia;

namespace GameServer
{
    public static class State
    {
        public static readonly object Lock = new object();

        /// <summary>Gold and diamonds a new account starts with.</summary>
        public static readonly int[] StartMoney = { 1000, 100 };

        /// <summary>How long after its last request a player still counts as online.</summary>
        public static readonly TimeSpan OnlineSpan = TimeSpan.FromMinutes(2);

        /// <summary>Account user id by username.</summary>
        public static Dictionary<string, int> Accounts = new Dictionary<string, int>();

        /// <summary>Players by user id; friends lists, photos and messages live in each PlayerData.</summary>
        public static Dictionary<int, PlayerData> Players = new Dictionary<int, PlayerData>();

        /// <summary>Time of each player's last request.</summary>
        public static Dictionary<int, DateTime> LastSeen = new Dictionary<int, DateTime>();

        /// <summary>Packets for a player that ride on that player's next reply.</summary>
        public static Dictionary<int, List<IPacket>> Outbox = new Dictionary<int, List<IPacket>>();

        static int nextUserId = 1;

        public static void Reset()
        {
            lock (Lock)
            {
                Accounts = new Dictionary<string, int>();
                Players = new Dictionary<int, PlayerData>();
                LastSeen = new Dictionary<int, DateTime>();
                Outbox = new Dictionary<int, List<IPacket>>();
                nextUserId = 1;
            }
        }

        /// <summary>
        /// A new account: no machine chosen yet (UseMachineDefID 0), so the client asks for
        /// registration; four empty quick-skill slots and the first stage open.
        /// </summary>
        public static PlayerData CreateAccount(string username)
        {
            PlayerData player = new PlayerData();
            player._id = nextUserId++;
            player.UseMachineDefID = 0;
            player.Money = (int[])StartMoney.Clone();
            player.QuickSkillBag = new List<int> { -1, -1, -1, -1 };
            player.battleData.CanAttackBattleIDList.Add(10101);
            Accounts[username] = player._id;
            Players[player._id] = player;
            return player;
        }

        public static PlayerData Find(int userId)
        {
            PlayerData player;
            Players.TryGetValue(userId, out player);
            return player;
        }

        public static PlayerData FindByName(string name)
        {
            foreach (PlayerData player in Players.Values)
            {
                if (player.UseMachineDefID != 0 && player.PlayerName == name)
                    return player;
            }
            return null;
        }

        public static bool IsOnline(int userId)
        {
            DateTime seen;
            return LastSeen.TryGetValue(userId, out seen) && DateTime.Now - seen <= OnlineSpan;
        }

        /// <summary>Queues a packet for the player's next reply.</summary>
        public static void Push(int userId, IPacket packet)
        {
            if (!Outbox.ContainsKey(userId))
                Outbox[userId] = new List<IPacket>();
            Outbox[userId].Add(packet);
        }

        public static List<IPacket> TakeOutbox(int userId)
        {
            List<IPacket> packets;
            if (!Outbox.TryGetValue(userId, out packets))
                return new List<IPacket>();
            Outbox.Remove(userId);
            return packets;
        }

        /// <summary>A player as an entry of someone's friends list.</summary>
        public static MiteVia.FriendData AsFriend(PlayerData player, MiteVia.FriendType type)
        {
            return new MiteVia.FriendData { UserID = player._id, HeadPhoto = player.HeadPhoto, Name = player.PlayerName, Sex = player.Sex, friendType = type };
        }
    }
}
