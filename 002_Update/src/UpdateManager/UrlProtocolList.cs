/*
 * Installed packages as saved in Settings\packages.xml; the list starts empty.
 */
using System;
using System.Collections.Generic;

namespace UpdateManager
{
    [Serializable]
    public class UrlProtocolList
    {
        public List<UrlProtocolXML> UrlProtocolXML = new List<UrlProtocolXML>();
    }
}
