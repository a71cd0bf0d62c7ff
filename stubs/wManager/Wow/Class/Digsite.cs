// Stand-in for the host framework's digsite entry (wManager is not here).
using System;
using System.Xml.Serialization;
using robotManager.Helpful;

namespace wManager.Wow.Class
{
    /// <summary>
    /// PositionX, PositionY and PositionZ read and write Position, so both show the same place.
    /// </summary>
    [Serializable]
    public class Digsite
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public int ContinentId { get; set; }
        public Vector3 Position { get; set; } = new Vector3();
        public int PriorityDigsites { get; set; }
        public string Px { get; set; }
        public string Py { get; set; }

        [XmlIgnore]
        public float PositionX { get { return Position.X; } set { Position.X = value; } }

        [XmlIgnore]
        public float PositionY { get { return Position.Y; } set { Position.Y = value; } }

        [XmlIgnore]
        public float PositionZ { get { return Position.Z; } set { Position.Z = value; } }
    }
}
