// Stands in for the game's server: starts it on the address given as the first argument or in
// GAMESERVER_ADDRESS (127.0.0.1 when neither is set), asks the master of each new free-for-all
// room for two bots, and runs until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_ADDRESS");
            if (string.IsNullOrEmpty(address))
                address = "127.0.0.1";

            TcpChannel.BotSeats = 2;
            Server.Start(address);
            Console.WriteLine("Game server stand-in on " + address + ", HTTP port " + HttpChannel.Port + ". Ctrl+C stops it.");

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            Server.Stop();
        }
    }
}
