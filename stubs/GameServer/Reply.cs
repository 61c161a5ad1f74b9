// Stands in for the game's server: the packets one /WebRecv/ request is answered with.
using System.Collections.Generic;
using Common;
using MiteVia;

namespace GameServer
{
    public class Reply
    {
        /// <summary>The user id the request carries.</summary>
        public int UserId;

        /// <summary>That user's player, or null for an unknown id.</summary>
        public PlayerData Me;

        public List<IPacket> Packets = new List<IPacket>();

        public void Add(IPacket packet)
        {
            Packets.Add(packet);
        }

        /// <summary>A refusal: the client logs the text and changes nothing.</summary>
        public void Error(string text)
        {
            Packets.Add(new PK_Error_MiteVia_CMD { ErrorStr = text });
        }
    }
}
