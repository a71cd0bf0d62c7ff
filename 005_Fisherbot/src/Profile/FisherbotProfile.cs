using System;
using System.Collections.Generic;
using robotManager.Helpful;

namespace Fisherbot.Profile
{
    /// <summary>
    /// A fishing route and its blacklisted circles; both lists start empty.
    /// </summary>
    [Serializable]
    public class FisherbotProfile
    {
        public List<Vector3> Vectors3 = new List<Vector3>();
        public List<FisherbotBlackListRadius> BlackListRadius = new List<FisherbotBlackListRadius>();
    }
}
