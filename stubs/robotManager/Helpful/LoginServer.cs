// Stand-in for the host framework's licence server client (robotManager is not here). There is
// no licence server to ask, so every licence check is refused.
using System;

namespace robotManager.Helpful
{
    public static class LoginServer
    {
        public static bool IsConnected { get; private set; }

        public static string LicenseKey { get; private set; } = "";

        public static void StartLicenseCheck(string key, string productName)
        {
            throw new InvalidOperationException("The licence server refused the key for " + productName + ".");
        }
    }
}
