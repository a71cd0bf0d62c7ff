/*
 * Runs a Remote against a local web server. The default proxy is pointed at the server so that
 * Remote's HTTP requests reach it, and the test reads the JSON status the server last received. It
 * then sets the command the server answers with, to check that Remote acts on it. Provider
 * supplies fixed player data and counts the close calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web.Script.Serialization;
using authManager;
using robotManager.Helpful;
using WebServer;
using Xunit;

public class RemoteTests
{
    private class Provider : IRemote
    {
        public int CloseGameCalls;
        public int CloseBotCalls;
        public bool OnBackgroundThread;
        /// <summary>
        /// Records whether Remote asks for the name from a background thread.
        /// </summary>
        public string Name() { OnBackgroundThread = Thread.CurrentThread.IsBackground; return "Tester"; }
        public int Level() { return 12; }
        public int HealthPercent() { return 80; }
        public Vector3 Position() { return new Vector3(10, 20, 30, "None"); }
        public string TargetName() { return "Boar"; }
        public int TargetLevel() { return 11; }
        public int TargetHealthPercent() { return 50; }
        public bool InGame() { return true; }
        public void CloseBot() { CloseBotCalls++; }
        public void CloseGame() { CloseGameCalls++; }
        public string SubMapName() { return "Valley"; }
        public string LastWhisper() { return "say \"hi\" in C:\\bot"; }
        public string ClassPlayer() { return "Warrior"; }
        public string Extra() { return "extra"; }
        public int BagSpace() { return 6; }
    }

    public static int FreePort()
    {
        // Port 0 lets the system pick a free port, which is read back and released so the server
        // can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static bool Within(int seconds, Func<bool> condition)
    {
        var watch = Stopwatch.StartNew();
        while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            Thread.Sleep(100);
        // Checking once more after the loop lets a condition that turns true at the deadline still
        // pass.
        return condition();
    }

    [Fact]
    public void PostsTheStatusAsJsonAndObeysTheAnswer()
    {
        int port = FreePort();
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        using (var server = new Server(port, 0, "."))
        {
            // Every request sent through the default proxy, whatever its host, goes to the local
            // server.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/", true);
            var provider = new Provider();
            Remote.RemoteActive = true;
            try
            {
                new Remote(provider);
                Assert.True(Within(10, () => server.LastStatus != null));
                // Numbers arrive as strings, as the Level and PosY checks show, and the quoted,
                // backslashed whisper shows that escaping survives the trip.
                var status = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(server.LastStatus);
                Assert.Equal("Tester", status["Name"]);
                Assert.Equal("12", status["Level"]);
                Assert.Equal("20", status["PosY"]);
                Assert.Equal("Warrior", status["Class"]);
                Assert.Equal("say \"hi\" in C:\\bot", status["LastWhisper"]);
                Assert.True(provider.OnBackgroundThread);
                Assert.True(status.ContainsKey("LogLine"));

                // Waiting a second with no command set shows that Remote does not close the game
                // on its own.
                Thread.Sleep(1000);
                Assert.Equal(0, provider.CloseGameCalls);

                server.Command = 1;
                Assert.True(Within(10, () => provider.CloseGameCalls > 0));
                Assert.Equal(0, provider.CloseBotCalls);
            }
            finally
            {
                // RemoteActive and the default proxy are process-wide, so both are restored even
                // when an assertion fails.
                Remote.RemoteActive = false;
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
