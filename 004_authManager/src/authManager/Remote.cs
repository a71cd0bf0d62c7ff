/*
 * Reports the bot's state to a remote endpoint and carries out the command that comes back.
 * Constructing a Remote stores the status provider in a static field and starts a background
 * thread. That thread idles until RemoteActive is set, then every three seconds gathers a snapshot
 * from the provider, posts it as JSON with the license key, and reads the first response entry as
 * a command code. The codes can close the game, close the bot and kill this process, or shut down
 * the PC.
 */
using robotManager.Helpful;
using System;
using System.Diagnostics;
using System.Threading;
using System.Web;

namespace authManager
{
    public class Remote
    {
        private const string RemoteIps = "http://status.example/remote_ips.php";
        /// <summary>
        /// Static switch read by every monitor thread. While it is false, no status is sent.
        /// </summary>
        public static bool RemoteActive = false;

        /// <summary>
        /// Assigns the static Provider, so all monitor threads use the most recently given
        /// provider. _monitorThread is an instance field, so it is always null here and each
        /// construction starts its own thread.
        /// </summary>
        public Remote(IRemote iRemote)
        {
            try
            {
                Provider = iRemote;
                if (_monitorThread is null)
                {
                    _monitorThread = new Thread(ProtectionMonitor) { Name = "Remote Monitor", IsBackground = true };
                    _monitorThread.Start();
                }
            }
            catch (Exception ex)
            {
                Logging.WriteError("Remote()" + ex, true);
            }
        }

        private void ProtectionMonitor()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        while (!RemoteActive)
                        {
                            // Clearing the flag while inactive makes the "Remote is now active"
                            // message appear again after each reactivation.
                            Thread.Sleep(3000);
                            _isActivateNotifWrited = false;
                        }

                        if (!_isActivateNotifWrited)
                        {
                            Logging.Write("Remote is now active");
                            _isActivateNotifWrited = true;
                        }
                        // Errors inside a cycle are logged and the loop continues after the
                        // three-second pause, so one failed report does not stop monitoring.
                        remote();
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteError("ProtectionMonitor(): " + ex, true);
                    }
                    Thread.Sleep(3000);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteError("ProtectionMonitor() (fatal): " + ex, true);
            }
        }

        private void remote()
        {
            try
            {
                const Logging.LogType types = Logging.LogType.Normal | Logging.LogType.Verbose | Logging.LogType.Hook | Logging.LogType.Packet | Logging.LogType.Error;

                var value = new StatusSnapshot
                {
                    Name = Provider.Name(),
                    Level = Provider.Level(),
                    HealthPercent = Provider.HealthPercent(),
                    PosX = Provider.Position().X,
                    PosY = Provider.Position().Y,
                    PosZ = Provider.Position().Z,
                    LastLog = Logging.ReadLastString(types),
                    TargetName = Provider.TargetName(),
                    TargetLevel = Provider.TargetLevel(),
                    TargetHealthPercent = Provider.TargetHealthPercent(),
                    InGame = Provider.InGame(),
                    LastWhisper = Provider.LastWhisper(),
                    SubMapName = Provider.SubMapName(),
                    BagSpace = Provider.BagSpace(),
                    ClassName = Provider.ClassPlayer(),
                    Extra = Provider.Extra()
                };

                // The JSON is built by hand, and every value is sent as a quoted string. Text
                // fields are escaped with JavaScriptStringEncode. Numbers and booleans use
                // ToString under the current culture, so InGame is sent as "True" or "False".
                var data = string.Concat(
                    "{\"InGame\":\"", value.InGame,
                    "\",\"Name\":\"", HttpUtility.JavaScriptStringEncode(value.Name),
                    "\",\"Level\":\"", value.Level,
                    "\",\"HealthPercent\":\"", value.HealthPercent,
                    "\",\"PosX\":\"", value.PosX,
                    "\",\"PosY\":\"", value.PosY,
                    "\",\"PosZ\":\"", value.PosZ,
                    "\",\"Class\":\"", HttpUtility.JavaScriptStringEncode(value.ClassName),
                    "\",\"BagSpace\":\"", value.BagSpace,
                    "\",\"TargetName\":\"", HttpUtility.JavaScriptStringEncode(value.TargetName),
                    "\",\"TargetLevel\":\"", value.TargetLevel,
                    "\",\"TargetHealthPercent\":\"", value.TargetHealthPercent,
                    "\",\"Extra\":\"", HttpUtility.JavaScriptStringEncode(value.Extra),
                    "\",\"SubMapName\":\"", HttpUtility.JavaScriptStringEncode(value.SubMapName),
                    "\",\"LastWhisper\":\"", HttpUtility.JavaScriptStringEncode(value.LastWhisper),
                    "\",\"LogLine\":\"", HttpUtility.JavaScriptStringEncode(value.LastLog), "\"}");

                var response = robotManager.Helpful.Others.GetReqWithAuthHeader(RemoteIps + "?key=" + LoginServer.LicenseKey, "Content-Type: application/json", "POST", data);

                // A null or empty first entry becomes "0", which maps to None and triggers no
                // action. A non-numeric entry makes Convert.ToInt32 throw, which is logged by the
                // catch below. Numbers outside the enum match no case.
                if (response.Count > 0 && response[0] == null)
                {
                    response[0] = "";
                }

                if (response.Count > 0)
                {
                    if (response[0] == "")
                        response[0] = "0";

                    switch ((RemoteCommand)Convert.ToInt32(response[0]))
                    {
                        //Close Bot and Game
                        case RemoteCommand.CloseBotAndGame:
                            Logging.WriteDebug("Request close bot and game...");
                            // Any failure in CloseBot is swallowed so that the process kill below
                            // still runs.
                            try
                            {
                                Provider.CloseBot();
                            }
                            catch
                            {

                            }
                            Process.GetCurrentProcess().Kill();
                            break;

                        //Close Game
                        case RemoteCommand.CloseGame:
                            Logging.WriteDebug("Request close game...");
                            Provider.CloseGame();
                            break;

                        //ShutdownPC
                        case RemoteCommand.ShutdownPc:
                            Logging.WriteDebug("Request close game and pc...");
                            robotManager.Helpful.Others.ShutDownPc();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteError("remote()" + ex, true);
            }
        }

        internal static IRemote Provider;
        private readonly Thread _monitorThread;
        private bool _isActivateNotifWrited;

        /// <summary>
        /// Numeric command codes returned by the endpoint. Zero means no action.
        /// </summary>
        private enum RemoteCommand
        {
            None = 0,
            CloseGame = 1,
            CloseBotAndGame = 2,
            ShutdownPc = 3
        }

        /// <summary>
        /// Values gathered in one reporting cycle before serialization. Field names differ from the
        /// JSON keys in one place: ClassName is sent as "Class".
        /// </summary>
        private struct StatusSnapshot
        {
            public int BagSpace;
            public float PosX;
            public float PosY;
            public float PosZ;
            public string ClassName;
            public int HealthPercent;
            public bool InGame;
            public string LastLog;
            public int Level;
            public string Name;
            public string SubMapName;
            public int TargetHealthPercent;
            public int TargetLevel;
            public string TargetName;
            public string LastWhisper;
            public string Extra;
        }
    }
}
