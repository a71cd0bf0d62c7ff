// Stand-in for the host framework's position type (robotManager is not here).
using System;

namespace robotManager.Helpful
{
    [Serializable]
    public class Vector3
    {
        public float X;
        public float Y;
        public float Z;
        public string Type;

        public Vector3()
        {
        }

        public Vector3(float x, float y, float z, string type)
        {
            X = x;
            Y = y;
            Z = z;
            Type = type;
        }

        public override string ToString()
        {
            return X + " ; " + Y + " ; " + Z + " ; " + Type;
        }
    }
}
