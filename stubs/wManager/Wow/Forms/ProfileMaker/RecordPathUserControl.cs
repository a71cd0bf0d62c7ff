// Stand-in for the host framework's path editor (wManager is not here).
using System.Collections.Generic;
using System.Windows.Controls;
using robotManager.Helpful;

namespace wManager.Wow.Forms.ProfileMaker
{
    public class RecordPathUserControl : UserControl
    {
        public List<Vector3> Path { get; set; } = new List<Vector3>();

        /// <summary>
        /// The stand-in records nothing, so there is nothing to stop.
        /// </summary>
        public void Close()
        {
        }
    }
}
