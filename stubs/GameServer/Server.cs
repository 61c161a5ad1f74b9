// Stands in for the game's server: one in-process server the tests and Program start and stop.
using Common;
using MiteVia;

namespace GameServer
{
    public static class Server
    {
        /// <summary>The address both channels listen on; the server list hands it out as LinkIP.</summary>
        public static string Address { get; private set; }

        /// <summary>
        /// Starts with fresh state: loads the config tables the client also reads, then opens the
        /// channels. The TCP battle channel (port 9999) starts here too, beside the HTTP one.
        /// </summary>
        public static void Start(string address)
        {
            Address = address;
            ConfigParser.LoadAll();
            State.Reset();
            HttpChannel.Start(address);
            TcpChannel.Start(address);
        }

        public static void Stop()
        {
            HttpChannel.Stop();
            TcpChannel.Stop();
        }
    }
}
