// Stand-in for the host framework's archaeology helper (wManager is not here).
using System.Collections.Generic;
using System.Windows.Forms;
using robotManager.Helpful;
using wManager.Wow.Class;

namespace wManager.Wow.Helpers
{
    public static class Archaeology
    {
        /// <summary>
        /// The digsites stored in Digsites.xml under the program's folder, or an empty list.
        /// </summary>
        public static List<Digsite> GetAllDigsitesZone()
        {
            return XmlSerializer.Deserialize<List<Digsite>>(Application.StartupPath + "\\Digsites.xml") ?? new List<Digsite>();
        }
    }
}
