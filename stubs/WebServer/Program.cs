// Stand-in for the maker's web servers, which are not here (see Server.cs).
// WebServer.exe [port, 8080] [command, 0] [site folder, site]
using System;
using System.Threading;

namespace WebServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            int command = args.Length > 1 ? int.Parse(args[1]) : 0;
            string site = args.Length > 2 ? args[2] : "site";
            using (new Server(port, command, site))
            {
                Console.WriteLine("Listening on port " + port + ", command " + command + ", site " + site);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
