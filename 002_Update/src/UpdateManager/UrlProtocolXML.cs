using System;

namespace UpdateManager
{
    /// <summary>
    /// An add-on package: a zip at UrlZip whose entries are extracted under the program's folder.
    /// </summary>
    [Serializable]
    public class UrlProtocolXML
    {
        public string Name;
        public string Author;
        public string UrlZip;
        public bool AutoUpdate;
    }
}
