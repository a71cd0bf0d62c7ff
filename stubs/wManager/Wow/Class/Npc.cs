// Stand-in for the host framework's NPC entry (wManager is not here).
using System;

namespace wManager.Wow.Class
{
    [Serializable]
    public class Npc
    {
    }
}
