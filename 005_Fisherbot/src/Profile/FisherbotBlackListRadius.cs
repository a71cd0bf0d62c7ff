using System;
using robotManager.Helpful;

namespace Fisherbot.Profile
{
    /// <summary>
    /// A blacklisted circle of a fishing profile.
    /// </summary>
    [Serializable]
    public class FisherbotBlackListRadius
    {
        public Vector3 Position;
        public float Radius;
    }
}
