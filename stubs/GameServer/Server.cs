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
        /// HTTP channel (port 10000) and the TCP battle channel (port 9999). When one cannot open,
        /// the other is closed again.
        /// </summary>
        public static void Start(string address)
        {
            Address = address;
            ConfigParser.LoadAll();
            State.Reset();
            try
            {
                HttpChannel.Start(address);
                TcpChannel.Start(address);
            }
            catch
            {
                Stop();
                throw;
            }
        }

        public static void Stop()
        {
            HttpChannel.Stop();
            TcpChannel.Stop();
        }
    }
}
