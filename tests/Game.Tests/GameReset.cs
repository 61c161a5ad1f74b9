using System;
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
        // Runs the static initialisers again: every field back to its declared value.
        foreach (Type t in new[] { typeof(GameGlobal), typeof(WebSocketClient), typeof(Hero) })
            t.TypeInitializer.Invoke(null, null);
        Global.IsLogin = false;
        Global.RoomID = 0;
        ServerListParser.ServerListDefInfos.Clear();
        lock (ThreadHelper.actions) ThreadHelper.actions.Clear();
    }
}
