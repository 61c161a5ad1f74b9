using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The handler table of received packets, keyed by packet number; one table for the HTTP
    /// (EServerOrder) and the battle (PacketType) packets, so the numbers must not overlap.
    /// </summary>
    public class RecvFunc
    {
        Dictionary<short, RecvFuncHandler> funcs = new Dictionary<short, RecvFuncHandler>();

        /// <summary>
        /// A later registration of the same number replaces the earlier handler.
        /// </summary>
        public void RegRecvFunc(short type, RecvFuncHandler func)
        {
            funcs[type] = func;
        }

        public void RegRecvFunc(PacketType type, RecvFuncHandler func)
        {
            RegRecvFunc((short)type, func);
        }

        /// <summary>
        /// Calls the handler registered for packet.type; a packet with no handler is dropped.
        /// </summary>
        public void CallRecvFunc(IPacket packet)
        {
            RecvFuncHandler func;
            if (funcs.TryGetValue(packet.type, out func))
                func(packet);
        }
    }
}
