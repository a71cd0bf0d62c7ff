// Stand-in for the host framework's blackspot of a profile (wManager is not here).
using System;
using System.Xml.Serialization;

namespace wManager.Wow.Class
{
    [Serializable]
    [XmlType("ProfileBlackspot")]
    public class Blackspot : BlackListSerializable.Blackspot
    {
    }
}
