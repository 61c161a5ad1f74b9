/*
 * Serializable server list entry; the state and new-server flags are single-byte codes, and
 * BeginTime is kept as a raw string.
 */
using System;

namespace Common
{
    [Serializable]
    public class ServerListDef : IData
    {
        public string Name = "";
        public string LinkIP = "";
        public byte ServerState = 0;        //服务状态 0标识正常,1标识繁忙,2标识已满,3标识维护
        public byte IsNewServer = 0;        //新服,0
        public string BeginTime = "";
    }
}
