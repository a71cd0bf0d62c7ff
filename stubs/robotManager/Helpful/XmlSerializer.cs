// Stand-in for the host framework's XML helper (robotManager is not here).
using System;
using System.IO;

namespace robotManager.Helpful
{
    public static class XmlSerializer
    {
        public static bool Serialize(string path, object @object)
        {
            try
            {
                using (var stream = new StreamWriter(path, false, System.Text.Encoding.UTF8))
                    new System.Xml.Serialization.XmlSerializer(@object.GetType()).Serialize(stream, @object);
                return true;
            }
            catch (Exception e)
            {
                Logging.WriteError("Serialize(" + path + "): " + e);
                return false;
            }
        }

        /// <summary>
        /// The object read from path; default when the file is missing or unreadable.
        /// </summary>
        public static T Deserialize<T>(string path)
        {
            if (!File.Exists(path))
                return default(T);
            try
            {
                using (var stream = new StreamReader(path))
                    return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (Exception e)
            {
                Logging.WriteError("Deserialize(" + path + "): " + e);
                return default(T);
            }
        }
    }
}
