/*
 * Lists the stored packages by name and author, adds an update status for those marked AutoUpdate,
 * and lets the user uninstall or reinstall the selected one. The list box index is used directly
 * as an index into _urlProtocolList, so both must hold the same order. RefreshListBox keeps them
 * aligned by rebuilding the items from that list after each action.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using UpdateManager;

namespace Update
{
    /// <summary>
    /// Interaction logic for PackageManager.xaml
    /// </summary>
    public partial class PackageManager : Window
    {
        /// <summary>
        /// Starts empty so the window still works when packages.xml does not exist.
        /// </summary>
        private UrlProtocolList _urlProtocolList = new UrlProtocolList();

        public PackageManager()
        {
            InitializeComponent();
            RefreshListBox();
        }

        void RefreshListBox()
        {
            try
            {
                // The stored list is taken only when packages.xml exists; otherwise the previous
                // contents are kept. An exception or a null list falls back to an empty list.
                if (File.Exists(System.Windows.Forms.Application.StartupPath + @"\Settings\packages.xml"))
                    _urlProtocolList = UrlProtocol.UrlProtocolListFile;
            }
            catch
            {
                _urlProtocolList = new UrlProtocolList();
            }

            if (_urlProtocolList == null)
                _urlProtocolList = new UrlProtocolList();

            listBox.Items.Clear();
            // With the selection cleared, both buttons do nothing until the user picks an entry
            // again.
            listBox.SelectedIndex = -1;

            foreach (UrlProtocolXML urlProtocol in _urlProtocolList.UrlProtocolXML)
            {
                string name = urlProtocol.Name + " - " + urlProtocol.Author;
                if (urlProtocol.AutoUpdate)
                    name += (UrlProtocol.NeedUpdatePackage(urlProtocol) ? " - Need update" : " - Updated");

                listBox.Items.Add(name);
            }
        }

        void ButtonClickDeinstall(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedIndex >= 0)
            {
                // The selected index maps straight to the same position in _urlProtocolList, and
                // the refresh afterwards reloads the stored list.
                MessageBox.Show(UrlProtocol.DeinstallPackage(_urlProtocolList.UrlProtocolXML[listBox.SelectedIndex])
                                    ? "Uninstall success"
                                    : "Uninstall ERROR");
                RefreshListBox();
            }
        }

        void ButtonClickReinstall(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedIndex >= 0)
            {
                MessageBox.Show(UrlProtocol.ReinstallPackage(_urlProtocolList.UrlProtocolXML[listBox.SelectedIndex])
                                    ? "Reinstall/Update success"
                                    : "Reinstall/Update ERROR");
                RefreshListBox();
            }
        }
    }
}
