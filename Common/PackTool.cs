using System;
using System.Collections.Generic;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// The packet registry: which class has which packet number, and the handlers of received
    /// packets.
    /// </summary>
    public static class PackTool
    {
        public static RecvFunc recvFunc = new RecvFunc();

        static Dictionary<Type, short> packTypes = new Dictionary<Type, short>();

        /// <summary>
        /// Joins every member of enumType numbered startIndex to endIndex to its packet class:
        /// PT_X or PACKET_X names the class PK_X of namespace assemblyName in the assembly.
        /// A member without such a class is skipped.
        /// </summary>
        public static void RegAllPack(string assemblyName, Assembly assembly, int startIndex, int endIndex, Type enumType)
        {
            foreach (string name in Enum.GetNames(enumType))
            {
                int value = Convert.ToInt32(Enum.Parse(enumType, name));
                if (value < startIndex || value > endIndex)
                    continue;
                string className = name.StartsWith("PACKET_") ? name.Substring(7) : name.Substring(3);
                Type packType = assembly.GetType(assemblyName + ".PK_" + className);
                if (packType != null)
                    packTypes[packType] = (short)value;
            }
        }

        /// <summary>
        /// Sets packet.type from its class; a class that RegAllPack did not register keeps its type.
        /// </summary>
        public static void SetPackType(IPacket packet)
        {
            short type;
            if (packTypes.TryGetValue(packet.GetType(), out type))
                packet.type = type;
        }
    }
}
