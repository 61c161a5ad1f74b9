// Stands in for the game server's TCP battle channel (port 9999): binds each connection to its
// user, answers the PK_FPS_Global_CMD events, keeps the rooms and relays between their members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using FPS;
using MiteVia;
using Newtonsoft.Json;

namespace GameServer
{
    public static class TcpChannel
    {
        /// <summary>Round length in seconds, counted down by the client from UpdateTime_CMD; tests shorten it.</summary>
        public static int RoundSeconds = 300;

        /// <summary>Bots the master of a new room is asked to add (AddOtherMachine); none unless the program or a test sets it.</summary>
        public static int BotSeats = 0;

        private static readonly object sync = new object();
        private static TcpListener listener;
        private static readonly List<TcpLink> links = new List<TcpLink>();
        /// <summary>User id -> the connection bound by SetUserID.</summary>
        private static readonly Dictionary<int, TcpLink> users = new Dictionary<int, TcpLink>();
        private static readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        /// <summary>User id -> latitude, longitude.</summary>
        private static readonly Dictionary<int, double[]> gps = new Dictionary<int, double[]>();
        /// <summary>User id -> the running room the user left.</summary>
        private static readonly Dictionary<int, DropLinePlayerData> dropped = new Dictionary<int, DropLinePlayerData>();
        private static int nextRoomId = 1;
        private static int nextActorId = 1;

        public static void Start(string address)
        {
            TcpListener l = new TcpListener(IPAddress.Parse(address), 9999);
            l.Start();
            listener = l;
            new Thread(() => Accept(l)) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            lock (sync)
            {
                if (listener != null)
                {
                    listener.Stop();
                    listener = null;
                }
                foreach (TcpLink link in links)
                {
                    link.Socket.Close();
                }
                foreach (Room room in rooms.Values)
                {
                    room.Finished = true;
                    if (room.RoundTimer != null) room.RoundTimer.Dispose();
                }
                links.Clear();
                users.Clear();
                rooms.Clear();
                gps.Clear();
                dropped.Clear();
            }
        }

        private static void Accept(TcpListener l)
        {
            try
            {
                while (true)
                {
                    TcpLink link = new TcpLink(l.AcceptSocket());
                    lock (sync) links.Add(link);
                    new Thread(() => { link.Run(Handle); Closed(link); }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { } // stopped before the first accept
        }

        private static void Closed(TcpLink link)
        {
            lock (sync)
            {
                if (!links.Remove(link)) return;
                Leave(link);
                TcpLink bound;
                if (users.TryGetValue(link.UserID, out bound) && bound == link)
                {
                    users.Remove(link.UserID);
                    gps.Remove(link.UserID);
                }
            }
        }

        private static void Handle(TcpLink link, IMapPacket packet)
        {
            lock (sync)
            {
                try
                {
                    Room room = link.Room;
                    if (packet is PK_FPS_Move_BRD)
                    {
                        Moved(room, (PK_FPS_Move_BRD)packet);
                    }
                    if (packet.SendOther == 1 || packet is PK_FPS_Move_BRD)
                    {
                        // The map the master names in the lobby is the room's, as the room list shows it.
                        PK_FPS_Global_CMD map = packet as PK_FPS_Global_CMD;
                        if (map != null && room != null && room.MasterUserID == link.UserID && map.data["Event"] == "UpdateMap")
                            room.Data.MapName = map.data["MapName"];
                        if (room != null) room.Send(packet, link);
                        return;
                    }
                    if (packet is PK_FPS_Global_CMD) Global(link, room, (PK_FPS_Global_CMD)packet);
                    else if (packet is PK_FPS_JoinRoomRand_CMD) JoinRand(link, (PK_FPS_JoinRoomRand_CMD)packet);
                    else if (packet is PK_FPS_BattleCreate_SYN) Create(link, (PK_FPS_BattleCreate_SYN)packet);
                    else if (packet is PK_FPS_BattleEnter_SYN) EnterRoom(link, (PK_FPS_BattleEnter_SYN)packet);
                    else if (packet is PK_FPS_BattleGetList_SYN) GetList(link, (PK_FPS_BattleGetList_SYN)packet);
                    else if (packet is PK_FPS_BattleLeave_CMD) Leave(link);
                    else if (room == null) return;
                    else if (packet is PK_FPS_CreateObj_CMD) CreateObj(room, (PK_FPS_CreateObj_CMD)packet);
                    else if (packet is PK_FPS_RemoveObj_CMD) RemoveObj(room, (PK_FPS_RemoveObj_CMD)packet);
                    else if (packet is PK_FPS_EatOtherPlayer_CMD) Eat(room, (PK_FPS_EatOtherPlayer_CMD)packet);
                }
                catch (Exception e)
                {
                    Console.WriteLine("TcpChannel: " + e);
                }
            }
        }

        private static void Global(TcpLink link, Room room, PK_FPS_Global_CMD p)
        {
            Dictionary<string, string> d = p.data;
            TcpLink to;
            int id = d.ContainsKey("ActorID") ? int.Parse(d["ActorID"]) : 0;
            bool inRoom = room != null && room.Objects.ContainsKey(id);
            switch (d["Event"])
            {
                case "SetUserID":
                    link.UserID = int.Parse(d["UserID"]);
                    link.PlayerName = d["PlayerName"];
                    // A new link of the player's: the old one has dropped, even if its close is not read yet.
                    if (users.TryGetValue(link.UserID, out to) && to != link) Leave(to);
                    users[link.UserID] = link;
                    break;
                case "CheckDropLine":
                    DropLinePlayerData drop;
                    Room left;
                    if (dropped.TryGetValue(link.UserID, out drop) && rooms.TryGetValue(int.Parse(drop.data["RoomID"]), out left) && left.Running)
                    {
                        dropped.Remove(link.UserID);
                        link.Send(Event("CheckDropLine", "DropLinePlayerData", JsonConvert.SerializeObject(drop)));
                    }
                    break;
                case "Heart":
                    link.LastHeart = DateTime.Now;
                    break;
                case "UpdateGPS":
                    gps[link.UserID] = new double[] { Number(d["lat"]), Number(d["lng"]) };
                    break;
                case "GetCityFriends":
                    double[] me = gps[link.UserID] = new double[] { Number(d["lat"]), Number(d["lng"]) };
                    List<SearchFriendData_SameCity> near = new List<SearchFriendData_SameCity>();
                    foreach (KeyValuePair<int, double[]> other in gps)
                    {
                        if (other.Key != link.UserID && users.ContainsKey(other.Key))
                        {
                            near.Add(CityFriend(other.Key, Metres(me, other.Value)));
                        }
                    }
                    link.Send(Event("GetCityFriends", "CityFriendList", JsonConvert.SerializeObject(near.OrderBy(f => f.distance).ToList())));
                    break;
                case "CheckOnline":
                    PK_FPS_Global_CMD online = Event("CheckOnline", "TargetUserID", d["TargetUserID"]);
                    if (users.ContainsKey(int.Parse(d["TargetUserID"]))) online.data["IsOnline"] = "1";
                    link.Send(online);
                    break;
                case "InvitePlayer":
                    if (room != null && users.TryGetValue(int.Parse(d["TargetUserID"]), out to))
                    {
                        d["RoomID"] = room.Data.RoomID.ToString();
                        to.Send(p);
                    }
                    break;
                case "ServerTalk":
                    if (d["Type"] == "World")
                    {
                        foreach (TcpLink user in users.Values) user.Send(p);
                    }
                    else if (d.ContainsKey("TriggerUserID") && users.TryGetValue(int.Parse(d["TriggerUserID"]), out to))
                    {
                        to.Send(p);
                    }
                    break;
                case "UpdateDateInfo":
                    if (!inRoom) break;
                    room.SetSize(id, int.Parse(d["BodySize"]));
                    room.Send(Info(room, id), link);
                    break;
                case "ClearSkillNum":
                    if (!inRoom) break;
                    room.Objects[id].data["SkillPoint"] = d.ContainsKey("SkillPoint") ? d["SkillPoint"] : "0";
                    room.Send(p);
                    break;
                case "Split":
                    if (!inRoom) break;
                    int size = room.Get(id, "BodySize");
                    SceneObjectData piece = Place("OtherPlayer", d);
                    piece.data["BaseActorID"] = d["BaseActorID"];
                    piece.data["UserID"] = room.Get(id, "UserID").ToString();
                    piece.data["PlayerName"] = room.Objects[id].data["PlayerName"];
                    piece.data["BodySize"] = (size - size / 2).ToString();
                    Add(room, piece);
                    room.SetSize(id, size / 2);
                    room.Send(CreateObj(new List<SceneObjectData> { piece }));
                    // The owner's piece (its HeroSub, a "Player") takes its size from this, as it does not read it on creation.
                    room.Send(Info(room, int.Parse(piece.data["ActorID"])));
                    room.Send(Info(room, id));
                    break;
                case "AddBall":
                    if (!inRoom) break;
                    SceneObjectData ball = Place("AddBall", d);
                    ball.data["BallType"] = d["BallType"];
                    ball.data["BodySize"] = "10";
                    Add(room, ball);
                    room.SetSize(id, room.Get(id, "BodySize") - 10);
                    room.Send(CreateObj(new List<SceneObjectData> { ball }));
                    room.Send(Info(room, id));
                    break;
                case "GetCreatePos":
                    if (room == null || !d.ContainsKey("PosList")) break;
                    List<SceneObjectData> made = new List<SceneObjectData>();
                    foreach (MapPos pos in JsonConvert.DeserializeObject<List<MapPos>>(d["PosList"]))
                    {
                        SceneObjectData obj = new SceneObjectData();
                        obj.data["PrefabName"] = d["PrefabName"];
                        obj.data["Pos_X"] = pos.PosX.ToString(CultureInfo.InvariantCulture);
                        obj.data["Pos_Y"] = pos.PosY.ToString(CultureInfo.InvariantCulture);
                        obj.data["Pos_Z"] = pos.PosZ.ToString(CultureInfo.InvariantCulture);
                        Add(room, obj);
                        made.Add(obj);
                    }
                    room.Send(CreateObj(made));
                    break;
                case "UseItem":
                    if (!inRoom) break;
                    string info;
                    int root = room.Objects[id].data.ContainsKey("BaseActorID") ? room.Get(id, "BaseActorID") : id;
                    if (!room.Objects.ContainsKey(root) || !room.Objects[root].data.TryGetValue("PlayerInfo", out info)) break;
                    PlayerData_Send sent = JsonConvert.DeserializeObject<PlayerData_Send>(info);
                    int slot = int.Parse(d["ItemIndex"]);
                    if (slot < 0 || slot >= sent.QuickSkillBag.Count) break;
                    int bagIndex = sent.QuickSkillBag[slot];
                    if (bagIndex < 0 || bagIndex >= sent.SkillBag.items.Count) break;
                    d["SkillDefID"] = sent.SkillBag.items[bagIndex].DefId.ToString();
                    d["SkillLevel"] = "1";
                    SkillDef used;
                    if (SkillParser.SkillDefInfos.TryGetValue(sent.SkillBag.items[bagIndex].DefId, out used))
                        room.Objects[root].data["SkillPoint"] = Math.Max(0, room.Get(root, "SkillPoint") - used.CostPoint).ToString();
                    room.Send(p);
                    if (d.ContainsKey("Pos_X"))
                    {
                        // A mine: dropped where the player asked.
                        SceneObjectData mine = new SceneObjectData();
                        mine.data["PrefabName"] = "Out_Item_3";
                        foreach (string key in new[] { "Pos_X", "Pos_Y", "Pos_Z" }) mine.data[key] = d[key];
                        Add(room, mine);
                        room.Send(CreateObj(new List<SceneObjectData> { mine }));
                    }
                    break;
                case "AddAttackFriend":
                    int target = int.Parse(d["TargetActorID"]);
                    if (room == null || !room.Objects.ContainsKey(target)) break;
                    lock (State.Lock)
                    {
                        PlayerData victim = State.Find(room.Get(target, "UserID"));
                        PlayerData eater = State.Find(link.UserID);
                        if (victim == null || eater == null || victim == eater) break;
                        victim.FriendInfo.FriendList_Attack[eater._id] = State.AsFriend(eater, MiteVia.FriendType.Type_Attack);
                    }
                    break;
                case "Relive":
                    if (!inRoom) break;
                    room.Objects[id].data["Pos_X"] = d["PosX"];
                    room.Objects[id].data["Pos_Y"] = d["PosY"];
                    room.Objects[id].data["Pos_Z"] = d["PosZ"];
                    room.Send(p);
                    break;
            }
        }

        /// <summary>Random join: an open room of the same kind and map, else a new one with the joiner as master.</summary>
        private static void JoinRand(TcpLink link, PK_FPS_JoinRoomRand_CMD p)
        {
            RoomData want = p.roomData;
            Room room = rooms.Values.FirstOrDefault(r => r.Running && r.Data.RoomCreateType == want.RoomCreateType
                && r.Data.MapName == want.MapName && r.Data.roomType == want.roomType
                && (r.Data.MaxPeopleNum == 0 || r.Members.Count < r.Data.MaxPeopleNum));
            bool created = room == null;
            if (created)
            {
                room = NewRoom(link, want);
                StartRound(room);
            }
            Enter(link, room, want.PlayerInfoStr, p.PlayerName, created);
            if (created && BotSeats > 0)
            {
                link.Send(Event("AddOtherMachine", "CreateNum", BotSeats.ToString()));
            }
        }

        /// <summary>A wait room (team lobby) with a team's five places; its creator is the master.</summary>
        private static void Create(TcpLink link, PK_FPS_BattleCreate_SYN p)
        {
            Room room = NewRoom(link, p.roomData);
            room.Data.MaxPeopleNum = 5;
            Enter(link, room, p.roomData.PlayerInfoStr, "", true);
        }

        /// <summary>Entering by room id (an invitation, or the team battle). The master entering
        /// its own lobby again starts the round and calls the other members in by TeamJoin.</summary>
        private static void EnterRoom(TcpLink link, PK_FPS_BattleEnter_SYN p)
        {
            Room room;
            if (!rooms.TryGetValue(p.EnterMapID, out room))
            {
                link.Send(Event("Error", "msg", "房间不存在"));
                return;
            }
            bool start = link.Room == room && room.MasterUserID == link.UserID && room.RoundTimer == null;
            if (start) StartRound(room);
            Enter(link, room, p.roomData.PlayerInfoStr, "", false);
            if (!start) return;
            foreach (TcpLink member in room.Members)
            {
                if (member != link) member.Send(Event("TeamJoin", "JoinRoomID", room.Data.RoomID.ToString()));
            }
        }

        private static void GetList(TcpLink link, PK_FPS_BattleGetList_SYN p)
        {
            PK_FPS_BattleGetList_ACK ack = new PK_FPS_BattleGetList_ACK();
            ack.RoomDataList = rooms.Values.Where(r => r.Data.RoomCreateType == p.RoomCreateType).Select(r => r.Data).ToList();
            link.Send(ack);
        }

        private static Room NewRoom(TcpLink link, RoomData data)
        {
            Room room = new Room();
            room.Data.Copy(data);
            room.Data.RoomID = nextRoomId++;
            room.MasterUserID = link.UserID;
            rooms[room.Data.RoomID] = room;
            return room;
        }

        private static void StartRound(Room room)
        {
            room.EndTime = DateTime.Now.AddSeconds(RoundSeconds);
            room.RoundTimer = new Timer(_ => { lock (sync) { if (!room.Finished) Finish(room); } }, null, RoundSeconds * 1000, Timeout.Infinite);
        }

        /// <summary>Puts the user's ball into the room (a fresh one when entering it again) and
        /// tells the user the room, its objects and the time left, and the others the newcomer.</summary>
        private static void Enter(TcpLink link, Room room, string playerInfo, string playerName, bool created)
        {
            if (link.Room != room)
            {
                Room old = link.Room;
                if (old != null && old.MasterUserID == link.UserID && old.RoundTimer == null && old.Members.Count > 1)
                {
                    PK_FPS_Global_CMD kick = Event("KickPlayer", "IsChange", "1");
                    old.Send(kick, link);
                }
                Leave(link);
                link.Room = room;
                link.JoinTime = DateTime.Now;
                room.Members.Add(link);
                room.Data.CurPeopleNum = room.Members.Count;
                SceneObjectData ball = new SceneObjectData();
                ball.data["PrefabName"] = "OtherPlayer";
                ball.data["UserID"] = link.UserID.ToString();
                ball.data["Pos_X"] = ball.data["Pos_Y"] = ball.data["Pos_Z"] = "0";
                Add(room, ball);
                link.ActorID = int.Parse(ball.data["ActorID"]);
            }
            dropped.Remove(link.UserID);
            if (!string.IsNullOrEmpty(playerName)) link.PlayerName = playerName;
            SceneObjectData mine = room.Objects[link.ActorID];
            mine.data["PlayerName"] = link.PlayerName;
            if (!string.IsNullOrEmpty(playerInfo)) mine.data["PlayerInfo"] = playerInfo;
            mine.data["IsMaster"] = (room.MasterUserID == link.UserID).ToString();
            if (room.Data.RoomCreateType == "MiteVia_WaitRoom") mine.data["Team"] = "1";
            room.SetSize(link.ActorID, 1);

            List<SceneObjectData> world = room.Objects.Where(o => o.Key != link.ActorID).Select(o => o.Value).ToList();
            PK_FPS_CreateObj_CMD all = world.Count > 0 ? CreateObj(world) : null;
            if (all != null) all.MapID = room.Data.RoomID;
            // A lobby member's client opens its lobby from the others' seats, then adds its own.
            bool lobby = !room.Running && room.Data.RoomCreateType == "MiteVia_WaitRoom";
            if (lobby && all != null) link.Send(all);
            if (created)
            {
                link.Send(new PK_FPS_BattleCreate_ACK { MapID = room.Data.RoomID, ActorID = link.ActorID, PlayerName = link.PlayerName });
            }
            else
            {
                PK_FPS_JoinRoomRand_CMD join = new PK_FPS_JoinRoomRand_CMD { MapID = room.Data.RoomID, ActorID = link.ActorID, PlayerName = link.PlayerName, roomData = room.Data };
                join.data["IsMaster"] = mine.data["IsMaster"];
                if (mine.data.ContainsKey("Team")) join.data["Team"] = mine.data["Team"];
                link.Send(join);
            }
            if (!lobby && all != null) link.Send(all);
            room.Send(CreateObj(new List<SceneObjectData> { mine }), link);
            if (room.Running)
            {
                link.Send(new PK_FPS_UpdateTime_CMD { MapID = room.Data.RoomID, TimeNum = room.Remaining });
            }
        }

        /// <summary>Takes the user's balls out of the room; the others are told, and the master
        /// role passes to the longest-staying member.</summary>
        private static void Leave(TcpLink link)
        {
            Room room = link.Room;
            if (room == null) return;
            link.Room = null;
            room.Members.Remove(link);
            room.Data.CurPeopleNum = room.Members.Count;
            if (room.Running)
            {
                DropLinePlayerData drop = new DropLinePlayerData { time = DateTime.Now };
                drop.data["RoomID"] = room.Data.RoomID.ToString();
                drop.data["MapName"] = room.Data.MapName;
                dropped[link.UserID] = drop;
            }
            PK_FPS_RemoveObj_CMD gone = new PK_FPS_RemoveObj_CMD { TargetActorID = link.ActorID };
            foreach (int id in room.Objects.Keys.ToList())
            {
                if (id == link.ActorID || (room.Get(id, "UserID") == link.UserID && room.Objects[id].data.ContainsKey("BaseActorID")))
                {
                    room.Objects.Remove(id);
                    if (id != link.ActorID) gone.ActorID_List.Add(id);
                }
            }
            if (room.Members.Count == 0)
            {
                if (room.RoundTimer != null) room.RoundTimer.Dispose();
                room.Finished = true;
                rooms.Remove(room.Data.RoomID);
                return;
            }
            room.Send(gone);
            if (room.MasterUserID != link.UserID) return;
            TcpLink master = room.Members[0];
            room.MasterUserID = master.UserID;
            foreach (TcpLink member in room.Members)
            {
                room.Objects[member.ActorID].data["IsMaster"] = (member == master).ToString();
            }
            PK_FPS_Global_CMD change = Event("ChangeMahster", "UserID", master.UserID.ToString());
            change.data["ActorID"] = master.ActorID.ToString();
            room.Send(change);
        }

        private static void Moved(Room room, PK_FPS_Move_BRD p)
        {
            if (room == null) return;
            foreach (MoveData move in p.list)
            {
                SceneObjectData obj;
                if (!room.Objects.TryGetValue(move.ActorID, out obj)) continue;
                obj.data["Pos_X"] = move.Pos_X.ToString(CultureInfo.InvariantCulture);
                obj.data["Pos_Y"] = move.Pos_Y.ToString(CultureInfo.InvariantCulture);
                obj.data["Pos_Z"] = move.Pos_Z.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Objects the master (or a player) places get actor ids and go to everyone in the room.</summary>
        private static void CreateObj(Room room, PK_FPS_CreateObj_CMD p)
        {
            List<SceneObjectData> list = JsonConvert.DeserializeObject<List<SceneObjectData>>(
                CompressHelper.DecompressString(JsonConvert.DeserializeObject<byte[]>(p.ObjectListStr)));
            foreach (SceneObjectData obj in list)
            {
                Add(room, obj);
            }
            room.Send(CreateObj(list));
        }

        /// <summary>Something eaten or picked up: gone for all; a ball grows the eater, an item gives it a skill point (at most 5).</summary>
        private static void RemoveObj(Room room, PK_FPS_RemoveObj_CMD p)
        {
            List<int> ids = new List<int> { p.TargetActorID };
            ids.AddRange(p.ActorID_List);
            ids = ids.Where(room.Objects.ContainsKey).Distinct().ToList();
            if (ids.Count == 0) return;
            int growth = 0;
            bool item = false;
            foreach (int id in ids)
            {
                string prefab = room.Objects[id].data["PrefabName"];
                if (prefab == "TriggerBall" || prefab == "AddBall") growth += room.Get(id, "BodySize");
                item |= prefab == "Item";
                room.Objects.Remove(id);
            }
            room.Send(p);
            if (p.ActorID == 0 || !room.Objects.ContainsKey(p.ActorID)) return;
            room.SetSize(p.ActorID, room.Get(p.ActorID, "BodySize") + growth);
            PK_FPS_UpdateDateInfo_CMD info = Info(room, p.ActorID);
            if (item)
            {
                info.data["SkillPoint"] = room.Objects[p.ActorID].data["SkillPoint"] = Math.Min(5, room.Get(p.ActorID, "SkillPoint") + 1).ToString();
            }
            room.Send(info);
        }

        /// <summary>A player's ball eaten: the eater grows by it; a split piece or a boss's minion is
        /// gone, a whole ball starts again at size 1 and counts as a kill for the eater's owner.</summary>
        private static void Eat(Room room, PK_FPS_EatOtherPlayer_CMD p)
        {
            if (!room.Objects.ContainsKey(p.ActorID) || !room.Objects.ContainsKey(p.TargetActorID) || p.ActorID == p.TargetActorID) return;
            room.Send(p);
            room.SetSize(p.ActorID, room.Get(p.ActorID, "BodySize") + room.Get(p.TargetActorID, "BodySize"));
            room.Send(Info(room, p.ActorID));
            SceneObjectData boss = room.Objects.Values.FirstOrDefault(o => o.data.ContainsKey("IsBoss") && o.data["IsBoss"] == "1");
            if (boss != null && boss != room.Objects[p.TargetActorID] && room.Objects[p.TargetActorID].data.ContainsKey("IsBoss"))
            {
                // A world boss's minion (IsBoss 0) is gone, and the boss loses a hit point, which
                // all are told by UpdateDateInfo{IsBoss, HP} (the client's FPS_UpdateDateInfo_CMD).
                room.Objects.Remove(p.TargetActorID);
                boss.data["HP"] = (int.Parse(boss.data["HP"]) - 1).ToString();
                PK_FPS_UpdateDateInfo_CMD hp = Info(room, int.Parse(boss.data["ActorID"]));
                hp.data["IsBoss"] = "1";
                hp.data["HP"] = boss.data["HP"];
                room.Send(hp);
                return;
            }
            if (room.Objects[p.TargetActorID].data.ContainsKey("BaseActorID"))
            {
                room.Objects.Remove(p.TargetActorID);
                return;
            }
            room.SetSize(p.TargetActorID, 1);
            room.Send(Info(room, p.TargetActorID));
            int killer = room.Get(p.ActorID, "UserID");
            if (killer != 0) room.Kills[killer] = (room.Kills.ContainsKey(killer) ? room.Kills[killer] : 0) + 1;
        }

        /// <summary>The round's end: the ranking by size (a player's pieces counted with its ball)
        /// to all, and each member's battle record saved in its PlayerData.</summary>
        private static void Finish(Room room)
        {
            room.Finished = true;
            List<KeyValuePair<int, PlayerData_Finish>> ranking = new List<KeyValuePair<int, PlayerData_Finish>>();
            foreach (KeyValuePair<int, SceneObjectData> obj in room.Objects)
            {
                if (!obj.Value.data.ContainsKey("PlayerName") || obj.Value.data.ContainsKey("BaseActorID")) continue;
                int show = room.Objects.Where(o => o.Key == obj.Key || (o.Value.data.ContainsKey("BaseActorID") && room.Get(o.Key, "BaseActorID") == obj.Key))
                    .Sum(o => room.Get(o.Key, "BodySize"));
                ranking.Add(new KeyValuePair<int, PlayerData_Finish>(obj.Key, new PlayerData_Finish { _id = room.Get(obj.Key, "UserID"), PlayerName = obj.Value.data["PlayerName"], ShowNum = show }));
            }
            ranking = ranking.OrderByDescending(r => r.Value.ShowNum).ToList();
            room.Send(new PK_FPS_RoomFinish_CMD { FinishShowInfo = JsonConvert.SerializeObject(ranking.Select(r => r.Value).ToList()) });
            lock (State.Lock)
            foreach (TcpLink member in room.Members)
            {
                PlayerData player = State.Find(member.UserID);
                if (player == null) continue;
                player.battleData.AddBattleSaveData(new BattleSaveData
                {
                    RankNum = ranking.FindIndex(r => r.Key == member.ActorID), // 0-based: the client shows it plus one
                    TheBigestBodySize = room.Biggest.ContainsKey(member.UserID) ? room.Biggest[member.UserID] : 1,
                    KillNum = room.Kills.ContainsKey(member.UserID) ? room.Kills[member.UserID] : 0,
                    LiveTime = (int)(DateTime.Now - member.JoinTime).TotalSeconds,
                });
                // The world boss pays every member one of its reward item, shown on the result screen.
                if (room.Data.RoomCreateType == "MiteVia_OnLinePVE_Chinese" && ItemParser.ItemDefInfos.ContainsKey(20000))
                {
                    player.InventoryBag.AddItem(20000, 1);
                    PK_FPS_Global_CMD show = Event("ShowItem", "ItemDefID", "20000");
                    show.data["ItemNum"] = "1";
                    member.Send(show);
                }
            }
        }

        private static void Add(Room room, SceneObjectData obj)
        {
            obj.data["ActorID"] = (nextActorId++).ToString();
            if (!obj.data.ContainsKey("BodySize")) obj.data["BodySize"] = "1";
            room.Objects[int.Parse(obj.data["ActorID"])] = obj;
        }

        /// <summary>A new object at the Pos_* / NewPos_* the request names.</summary>
        private static SceneObjectData Place(string prefab, Dictionary<string, string> d)
        {
            SceneObjectData obj = new SceneObjectData();
            obj.data["PrefabName"] = prefab;
            foreach (string key in new[] { "Pos_X", "Pos_Y", "Pos_Z", "NewPos_X", "NewPos_Y", "NewPos_Z" })
            {
                obj.data[key] = d[key];
            }
            return obj;
        }

        private static PK_FPS_CreateObj_CMD CreateObj(List<SceneObjectData> list)
        {
            return new PK_FPS_CreateObj_CMD { ObjectListStr = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(list))) };
        }

        private static PK_FPS_UpdateDateInfo_CMD Info(Room room, int actorId)
        {
            PK_FPS_UpdateDateInfo_CMD info = new PK_FPS_UpdateDateInfo_CMD();
            info.data["ActorID"] = actorId.ToString();
            info.data["BodySize"] = room.Get(actorId, "BodySize").ToString();
            return info;
        }

        private static PK_FPS_Global_CMD Event(string name, string key, string value)
        {
            PK_FPS_Global_CMD p = new PK_FPS_Global_CMD();
            p.data["Event"] = name;
            p.data[key] = value;
            return p;
        }

        private static SearchFriendData_SameCity CityFriend(int userId, float metres)
        {
            SearchFriendData_SameCity friend = new SearchFriendData_SameCity { UserID = userId, Name = users[userId].PlayerName, distance = metres };
            lock (State.Lock)
            {
                PlayerData player = State.Find(userId);
                if (player == null) return friend;
                friend.HeadPhoto = player.HeadPhoto;
                friend.Sex = player.Sex;
                friend.FriendList_Good_Num = player.FriendInfo.FriendList_Good.Count;
                friend.FriendList_Fans_Num = player.FriendInfo.FriendList_Fans.Count;
            }
            return friend;
        }

        /// <summary>Great-circle distance; the client shows it in metres.</summary>
        private static float Metres(double[] a, double[] b)
        {
            double rad = Math.PI / 180;
            double h = Math.Pow(Math.Sin((b[0] - a[0]) * rad / 2), 2)
                + Math.Cos(a[0] * rad) * Math.Cos(b[0] * rad) * Math.Pow(Math.Sin((b[1] - a[1]) * rad / 2), 2);
            return (float)(2 * 6371000 * Math.Asin(Math.Sqrt(h)));
        }

        private static double Number(string s)
        {
            return double.Parse(s.Replace(',', '.'), CultureInfo.InvariantCulture);
        }
    }
}
