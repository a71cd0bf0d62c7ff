// Stand-in for the host framework's file, web and system helpers (robotManager is not here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace robotManager.Helpful
{
    public static class Others
    {
        public static bool ExistFile(string path)
        {
            return File.Exists(path);
        }

        public static string ReadFile(string path, bool trim)
        {
            string text = File.ReadAllText(path);
            return trim ? text.Trim() : text;
        }

        public static void WriteFile(string path, string text)
        {
            File.WriteAllText(path, text);
        }

        public static string ArrayToTextByLine(string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The names of the files in folder that fit pattern, without their folder.
        /// </summary>
        public static string[] GetFilesDirectory(string folder, string pattern)
        {
            return Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles(pattern).Select(f => f.Name).ToArray() : new string[0];
        }

        /// <summary>
        /// The paths of the files in folder and its subfolders that fit pattern.
        /// </summary>
        public static string[] GetFilesDirectoryAndSubDirectory(string folder, string pattern)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, pattern, SearchOption.AllDirectories) : new string[0];
        }

        public static string StringToEncryptString(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Reverses StringToEncryptString; a blank or undecodable line gives "".
        /// </summary>
        public static string EncryptStringToString(string encrypted)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(encrypted.Trim()));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        /// <summary>
        /// There are no shell links here: the link is a small text file naming what it starts.
        /// </summary>
        public static void CreateShortcut(string linkPath, string targetPath, string arguments, string description, string iconPath, string workingFolder)
        {
            File.WriteAllLines(linkPath, new[] { targetPath + " " + arguments, workingFolder, description });
        }

        public static void OpenWebBrowserOrApplication(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>
        /// Sends data with method and the header line "Name: value" to url. Item 0 of the result is
        /// the response body, null when the request failed.
        /// </summary>
        public static List<string> GetReqWithAuthHeader(string url, string header, string method, string data)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers.Add(header);
                    return new List<string> { client.UploadString(url, method, data) };
                }
            }
            catch (Exception e)
            {
                Logging.WriteError("GetReqWithAuthHeader(" + url + "): " + e);
                return new List<string> { null };
            }
        }

        /// <summary>
        /// Shutting the computer down is not the stand-in's to do: it logs the request.
        /// </summary>
        public static void ShutDownPc()
        {
            Logging.Write("Shut down of the computer requested.");
        }

        public static string DialogBoxOpenFile(string folder, string filter)
        {
            return ShowFileDialog(new OpenFileDialog(), folder, filter);
        }

        public static string DialogBoxSaveFile(string folder, string filter)
        {
            return ShowFileDialog(new SaveFileDialog(), folder, filter);
        }

        private static string ShowFileDialog(FileDialog dialog, string folder, string filter)
        {
            using (dialog)
            {
                dialog.InitialDirectory = folder;
                dialog.Filter = filter;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
            }
        }
    }
}
