using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The list of game servers; the server sends it (Global_CMD event "ServerList"), no file.
    /// </summary>
    public class ServerListParser
    {
        public static List<ServerListDef> ServerListDefInfos = new List<ServerListDef>();
    }
}
