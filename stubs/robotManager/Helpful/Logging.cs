// Stand-in for the host framework's log (robotManager is not here): lines are kept in memory and
// written to the console.
using System;
using System.Collections.Generic;

namespace robotManager.Helpful
{
    public static class Logging
    {
        [Flags]
        public enum LogType
        {
            Normal = 1,
            Verbose = 2,
            Hook = 4,
            Packet = 8,
            Error = 16,
            Debug = 32
        }

        private static readonly List<KeyValuePair<LogType, string>> Lines = new List<KeyValuePair<LogType, string>>();

        public static void Write(string text)
        {
            Add(LogType.Normal, text);
        }

        public static void WriteDebug(string text)
        {
            Add(LogType.Debug, text);
        }

        /// <summary>
        /// The stand-in has no log file, so skipFile changes nothing here.
        /// </summary>
        public static void WriteError(string text, bool skipFile = false)
        {
            Add(LogType.Error, text);
        }

        /// <summary>
        /// The last line written with one of the given types, or "" when there is none.
        /// </summary>
        public static string ReadLastString(LogType types)
        {
            lock (Lines)
            {
                for (int i = Lines.Count - 1; i >= 0; i--)
                    if ((Lines[i].Key & types) != 0)
                        return Lines[i].Value;
            }
            return "";
        }

        private static void Add(LogType type, string text)
        {
            lock (Lines)
                Lines.Add(new KeyValuePair<LogType, string>(type, text));
            Console.WriteLine("[" + type + "] " + text);
        }
    }
}
