/*
 * Saves and loads objects as XML files, logging failures to UpdateManager.UpdateManager.LogUpdate
 * and showing them in a message box. Both methods catch exceptions and report failure through
 * their return value, false or default(T), instead of throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using UpdateManager;

namespace Update
{
    /// <summary>
    /// Its name hides System.Xml.Serialization.XmlSerializer inside this namespace, which is why
    /// the framework serializer is written with its full name below.
    /// </summary>
    static class XmlSerializer
    {
        public static bool Serialize(string path, object @object)
        {
            try

            {
                // Removes any old file first and ignores failures here; FileMode.Create below also
                // truncates an existing file.
                File.Delete(path);
            }
            catch{}
            
            // Declared outside the using so the catch block can still close the stream if writing
            // fails.
            FileStream fileStream = null;
            try
            {
                using (var fileWrite = fileStream = new FileStream(path, FileMode.Create))
                {
                    using (var streamWriter = new StreamWriter(fileWrite, System.Text.Encoding.UTF8))
                    {
                        // Uses the runtime type, so a subclass is written with its own members.
                        var xmlSerializer = new System.Xml.Serialization.XmlSerializer(@object.GetType());
                        xmlSerializer.Serialize(streamWriter, @object);
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                try
                {
                    if (fileStream != null)
                        fileStream.Close();
                }
                catch { }

                UpdateManager.UpdateManager.LogUpdate.Add("Serialize(String path, object @object)#2: " + exception);
                MessageBox.Show("Serialize(String path, object @object)#2: " + exception);
            }

            return false;
        }

        public static T Deserialize<T>(string path)
        {
            // A missing file gives default(T) with no message, unlike a read or parse failure.
            if (!File.Exists(path))
                return default(T);

            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                var loadedObject = (T)xmlSerializer.Deserialize(fileStream);
                fileStream.Close();

                return loadedObject;
            }
            catch(Exception exception)
            {
                try
                {
                    if (fileStream != null)
                        fileStream.Close();
                }
                catch{}
                
                // The failure is shown and logged, and default(T) is returned, e.g. null for a
                // reference type.
                MessageBox.Show("XML Deserialize: " + exception);
                UpdateManager.UpdateManager.LogUpdate.Add("XML Deserialize: " + exception);

                return default(T);
            }
        }
    }
}
