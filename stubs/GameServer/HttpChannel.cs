// Stands in for the game's server: the HTTP channel on port 10000. /WebRecv/ takes a compressed
// PK_JsonPack (GameCtrl.Send) and answers the JSON of a compressed List<PK_JsonPack>
// (GameCtrl.RecvFunc); /CheckVersion/ answers CheckVersion's form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class HttpChannel
    {
        public const int Port = 10000;

        static HttpListener listener;
        static Thread thread;
        /// <summary>The client version this server serves: that of its own build when it started.</summary>
        static string version;

        static readonly Dictionary<short, Action<string, Reply>> handlers = new Dictionary<short, Action<string, Reply>>();

        public static void Start(string address)
        {
            MiteVia.GlobalFunc.RegPacket();
            RegHandlers();
            version = GlobalDefine.Version.ToString();

            HttpListener opened = new HttpListener();
            opened.Prefixes.Add("http://" + address + ":" + Port + "/");
            opened.Start();
            listener = opened;
            thread = new Thread(Listen) { IsBackground = true, Name = "GameServer.Http" };
            thread.Start();
        }

        public static void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            thread.Join();
            listener = null;
        }

        static void RegHandlers()
        {
            handlers.Clear();
            AccountHandlers.Reg();
            ShopHandlers.Reg();
            BagHandlers.Reg();
            FriendHandlers.Reg();
            ProfileHandlers.Reg();
        }

        /// <summary>
        /// Binds a request class to its handler under the number PackTool gives that class. A
        /// handler that needs the sender's player is not called for an unknown user id.
        /// </summary>
        public static void On<T>(Action<T, Reply> handle, bool needsPlayer = true) where T : IPacket, new()
        {
            T probe = new T();
            PackTool.SetPackType(probe);
            handlers[probe.type] = (json, reply) =>
            {
                if (needsPlayer && reply.Me == null)
                {
                    reply.Error("玩家不存在");
                    return;
                }
                handle(JsonConvert.DeserializeObject<T>(json), reply);
            };
        }

        static void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }
                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        static void Serve(HttpListenerContext context)
        {
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }

            string answer;
            switch (context.Request.Url.AbsolutePath)
            {
                case "/WebRecv/":
                    answer = WebRecv(body);
                    break;
                case "/CheckVersion/":
                    answer = CheckVersion(Encoding.UTF8.GetString(body));
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.Close(bytes, false);
        }

        /// <summary>"IsSame" when the posted ClientVersion is the version this server serves.</summary>
        static string CheckVersion(string form)
        {
            return System.Web.HttpUtility.ParseQueryString(form)["ClientVersion"] == version ? "IsSame" : "NotSame";
        }

        /// <summary>
        /// Runs the request's handler, then adds what waits in the sender's outbox, and packs the
        /// list as GameCtrl.RecvFunc reads it: the JSON of the compressed JSON list.
        /// </summary>
        static string WebRecv(byte[] body)
        {
            PK_JsonPack request = JsonConvert.DeserializeObject<PK_JsonPack>(CompressHelper.DecompressString(body));
            JToken userID = JObject.Parse(request.JsonStr)["userID"];
            List<PK_JsonPack> packs = new List<PK_JsonPack>();
            lock (State.Lock)
            {
                Reply reply = new Reply();
                reply.UserId = userID == null ? 0 : (int)userID;
                reply.Me = State.Find(reply.UserId);
                if (reply.Me != null)
                    State.LastSeen[reply.UserId] = DateTime.Now;

                Action<string, Reply> handle;
                if (handlers.TryGetValue(request.type, out handle))
                    handle(request.JsonStr, reply);
                if (reply.Me != null)
                    reply.Packets.AddRange(State.TakeOutbox(reply.UserId));

                foreach (IPacket packet in reply.Packets)
                    packs.Add(Pack(packet));
            }
            return JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(packs)));
        }

        static PK_JsonPack Pack(IPacket packet)
        {
            PackTool.SetPackType(packet);
            PK_JsonPack pack = new PK_JsonPack();
            pack.type = packet.type;
            pack.GameType = "MiteVia";
            pack.JsonStr = JsonConvert.SerializeObject(packet);
            return pack;
        }
    }
}
