// Stand-in for the host framework's blacklist editor (wManager is not here).
using System.Collections.Generic;
using System.Windows.Controls;
using wManager.BlackListSerializable;

namespace wManager.Wow.Forms.ProfileMaker
{
    public class BlacklistProfileUserControl : UserControl
    {
        public List<Blackspot> Blacklist { get; set; } = new List<Blackspot>();

        /// <summary>
        /// The stand-in records nothing, so there is nothing to stop.
        /// </summary>
        public void Close()
        {
        }
    }
}
