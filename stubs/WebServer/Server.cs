// Stand-in for the maker's web servers, which are not here: Remote's status server and the update
// site. Bound on http://*:PORT/, so that requests for the code's fixed host names, sent through a
// proxy setting that points at this machine, reach it.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace WebServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _siteFolder;

        /// <summary>
        /// The command number that the status server answers with (0: none).
        /// </summary>
        public int Command;

        /// <summary>
        /// The status last posted to remote_ips.php.
        /// </summary>
        public string LastStatus { get; private set; }

        public Server(int port, int command, string siteFolder)
        {
            Command = command;
            _siteFolder = siteFolder;
            _listener.Prefixes.Add("http://*:" + port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "WebServer" }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'));
            string local = Path.Combine(_siteFolder, path);
            if (path == "remote_ips.php")
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    LastStatus = reader.ReadToEnd();
                Console.WriteLine("key=" + context.Request.QueryString["key"] + " status=" + LastStatus);
                Send(context, Encoding.UTF8.GetBytes(Command.ToString()));
            }
            else if (path == "files.php")
                Send(context, Encoding.UTF8.GetBytes(FileList(Path.Combine(_siteFolder, "files"))));
            else if (File.Exists(local))
                Send(context, File.ReadAllBytes(local));
            else if (path.EndsWith(".zip") && Directory.Exists(local.Substring(0, local.Length - 4)))
                Send(context, Zip(local.Substring(0, local.Length - 4)));
            else
                context.Response.StatusCode = 404;
        }

        private static void Send(HttpListenerContext context, byte[] data)
        {
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private static string[] RelativeFiles(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(file => file.Substring(folder.Length + 1).Replace('\\', '/'))
                .OrderBy(file => file, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// One "relative/path|md5" a line for each file under folder.
        /// </summary>
        private static string FileList(string folder)
        {
            using (var md5 = MD5.Create())
                return string.Join("\n", RelativeFiles(folder).Select(file => file + "|" +
                    string.Concat(md5.ComputeHash(File.ReadAllBytes(Path.Combine(folder, file))).Select(b => b.ToString("x2")))));
        }

        private static byte[] Zip(string folder)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                    foreach (string file in RelativeFiles(folder))
                        zip.CreateEntryFromFile(Path.Combine(folder, file), file);
                return memory.ToArray();
            }
        }
    }
}
