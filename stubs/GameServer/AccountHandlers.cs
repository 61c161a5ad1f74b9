// Stands in for the game's server: server list, login, registration, tutorial step, online state.
using System;
using System.Collections.Generic;
using Common;
using MiteVia;
using Newtonsoft.Json;

namespace GameServer
{
    public static class AccountHandlers
    {
        /// <summary>Registration succeeds only with this exact text (Game_RecvState.Reg_MiteVia_ACK).</summary>
        public const string RegisteredText = "创建角色成功";

        public static void Reg()
        {
            HttpChannel.On<PK_Global_CMD>(Global_CMD, false);
            HttpChannel.On<PK_Login_MiteVia_SYN>(Login, false);
            HttpChannel.On<PK_Reg_MiteVia_SYN>(Register);
            HttpChannel.On<PK_NewPlayerTeach_MiteVia_CMD>(NewPlayerTeach);
            HttpChannel.On<PK_SetOnLineState_MiteVia_CMD>(SetOnLineState);
        }

        /// <summary>The server list: this server, reached at its own address.</summary>
        static void Global_CMD(PK_Global_CMD pk, Reply reply)
        {
            string eventName;
            if (!pk.data.TryGetValue("Event", out eventName) || eventName != "ServerList")
                return;
            List<ServerListDef> list = new List<ServerListDef>();
            list.Add(new ServerListDef { Name = Server.Address, LinkIP = Server.Address, ServerState = 0, IsNewServer = 1 });
            PK_Global_CMD answer = new PK_Global_CMD();
            answer.data["Event"] = "ServerList";
            answer.data["ServerList"] = JsonConvert.SerializeObject(list);
            reply.Add(answer);
        }

        /// <summary>
        /// An unknown username gets a new account, which has no machine yet, so the client goes
        /// on to registration. A failed login answers _id 0 with the reason.
        /// </summary>
        static void Login(PK_Login_MiteVia_SYN pk, Reply reply)
        {
            PK_Login_MiteVia_ACK answer = new PK_Login_MiteVia_ACK();
            if (string.IsNullOrEmpty(pk.username))
                answer.message = "用户名不能为空";
            else if (pk.code != GlobalFunc.LoginCode)
                answer.message = "登陆验证失败";
            else
            {
                int userId;
                PlayerData player = State.Accounts.TryGetValue(pk.username, out userId) ? State.Players[userId] : State.CreateAccount(pk.username);
                player.CheckNewDay();
                reply.UserId = player._id;
                reply.Me = player;
                State.LastSeen[player._id] = DateTime.Now;
                answer.message = "登陆成功";
                answer.playerData = player;
            }
            reply.Add(answer);
        }

        /// <summary>
        /// Completes the account login created: name, the chosen machine (1001 male, 1002 female,
        /// as UI_Login pairs them) and the machine itself.
        /// </summary>
        static void Register(PK_Reg_MiteVia_SYN pk, Reply reply)
        {
            PK_Reg_MiteVia_ACK answer = new PK_Reg_MiteVia_ACK();
            PlayerData other = State.FindByName(pk.PlayerName);
            if (reply.Me.UseMachineDefID != 0)
                answer.message = "角色已创建";
            else if (string.IsNullOrEmpty(pk.PlayerName))
                answer.message = "请输入你名字";
            else if (other != null)
                answer.message = "该名字已被使用";
            else if (!MachineParser.MachineDefInfos.ContainsKey(pk.UseMachineDefID))
                answer.message = "该角色不存在";
            else
            {
                PlayerData me = reply.Me;
                me.PlayerName = pk.PlayerName;
                me.Sex = pk.UseMachineDefID == 1001 ? 1 : 0;
                me.MachineDataList[pk.UseMachineDefID] = BagHandlers.NewMachine(pk.UseMachineDefID);
                me.UseMachineDefID = pk.UseMachineDefID;
                answer.message = RegisteredText;
                answer.playerData = me;
            }
            reply.Add(answer);
        }

        static void NewPlayerTeach(PK_NewPlayerTeach_MiteVia_CMD pk, Reply reply)
        {
            reply.Me.NewPlayerTeachID = pk.NewPlayerTeachID;
        }

        /// <summary>The client's heartbeat in City: the request itself marks the player as seen.</summary>
        static void SetOnLineState(PK_SetOnLineState_MiteVia_CMD pk, Reply reply)
        {
        }
    }
}
