// Stand-in for the host framework's blacklist entry (wManager is not here).
using System;

namespace wManager.BlackListSerializable
{
    [Serializable]
    public class Blackspot
    {
        public float X;
        public float Y;
        public float Z;
        public float Radius;
    }
}
