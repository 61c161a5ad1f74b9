using System;
using System.Reflection.Emit;
using Common;
using FPS;
using MiteVia;
using UnityEngine;

/// <summary>The common start of the tests that run the game: its objects gone and its statics as a
/// fresh process has them, so no test sees what the one before left (a link's queued packets, the
/// room, the scene name, the hero's data, the server list, queued main-thread actions).</summary>
static class GameReset
{
    public static void Run()
    {
        WebSocketClient.Close();
        EngineHost.Reset();
        // Runs the static initialisers again: every field back to its declared value. (A reflection
        // Invoke of an initialiser that already ran does nothing; a direct call from IL runs it.)
        foreach (Type t in new[] { typeof(GameGlobal), typeof(WebSocketClient), typeof(Hero) })
        {
            DynamicMethod init = new DynamicMethod("Init", null, Type.EmptyTypes, t.Module, true);
            init.GetILGenerator().Emit(OpCodes.Call, t.TypeInitializer);
            init.GetILGenerator().Emit(OpCodes.Ret);
            init.Invoke(null, null);
        }
        Global.IsLogin = false;
        Global.RoomID = 0;
        ServerListParser.ServerListDefInfos.Clear();
        lock (ThreadHelper.actions) ThreadHelper.actions.Clear();
    }

    /// <summary>Starts the server stand-in on the game's fixed ports, waiting while another test run
    /// on this machine holds them.</summary>
    public static void StartServer()
    {
        for (int i = 0; ; i++)
        {
            try { GameServer.Server.Start("127.0.0.1"); break; }
            catch (Exception) when (i < 900) { try { GameServer.Server.Stop(); } catch (Exception) { } System.Threading.Thread.Sleep(200); }
        }
    }
}
