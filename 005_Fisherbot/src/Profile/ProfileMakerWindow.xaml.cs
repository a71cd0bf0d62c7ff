/*
 * Lets the user edit a fishing route and a list of blacklisted spots, and save or load them
 * together as one XML profile. The window holds a single profile object. Opening a file replaces
 * that object and pushes its points and blacklist circles into the two editor controls. Saving
 * copies the controls' current contents back into it before writing. Blacklist entries are
 * converted both ways between the editor's blackspot type and the profile's position-plus-radius
 * type, and closing asks for confirmation first.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using robotManager.Helpful;
using wManager.BlackListSerializable;
using wManager.Wow.Forms.ProfileMaker;

namespace Fisherbot.Profile
{
    public partial class ProfileMakerWindow : Window
    {
        /// <summary>
        /// Starts as an empty profile, so saving before anything has been opened still has an
        /// object to fill.
        /// </summary>
        private FisherbotProfile _profile;

        public ProfileMakerWindow()
        {
            _profile = new FisherbotProfile();
            InitializeComponent();
            Translate();
        }

        private void Translate()
        {
            BlacklistTextBlock.Translate();
            PathTextBlock.Translate();
            OpenTextBlock.Translate();
            SaveTextblock.Translate();
        }

        private void OpenOnClick(object o, RoutedEventArgs s)
        {
            try
            {
                // path of the file
                string path = Others.DialogBoxOpenFile(System.Windows.Forms.Application.StartupPath + @"\Profiles\", @"FisherbotPath (*.xml)|*.xml");
                // if the path is valid, fill the list
                if (System.IO.File.Exists(path))
                {
                    // If deserializing yields null, an empty profile is used instead so the
                    // assignments below have lists to read from.
                    _profile = robotManager.Helpful.XmlSerializer.Deserialize<FisherbotProfile>(path)??new FisherbotProfile();
                    ProfileMakerControl.Path = _profile.Vectors3;
                    // Each saved circle becomes a blackspot with the same coordinates and radius,
                    // e.g. a circle at (10, 20, 5) with radius 8 gives X=10, Y=20, Z=5, Radius=8.
                    BlacklistControl.Blacklist = _profile.BlackListRadius.Select(r => new Blackspot
                    {
                        X = r.Position.X,
                        Y = r.Position.Y,
                        Z = r.Position.Z,
                        Radius = r.Radius
                    }).ToList();
                }
            }
            catch (Exception e)
            {
                // Any exception while reading or converting is logged rather than thrown out of
                // the click handler.
                Logging.WriteError("OpenOnClick(object o, RoutedEventArgs s): " + e);
            }
        }
        
        private void SaveOnClick(object o, RoutedEventArgs s)
        {
            try
            {
                // Path of the file
                string path = Others.DialogBoxSaveFile(System.Windows.Forms.Application.StartupPath + @"\Profiles\", @"FisherbotPath (*.xml)|*.xml");
                // If the path is valid
                if (path != "")
                {
                    // The editors are copied into the profile only at this point, so the file
                    // holds exactly what they show when Save is clicked.
                    _profile.Vectors3 = ProfileMakerControl.Path;
                    // The reverse of the conversion used on open: each blackspot's X, Y and Z
                    // become a position, and its radius is kept unchanged.
                    _profile.BlackListRadius = BlacklistControl.Blacklist.Select(b => new FisherbotBlackListRadius
                    {
                        Position = new Vector3(b.X,b.Y,b.Z,"None"),
                        Radius = b.Radius
                    }).ToList();
                    XmlSerializer.Serialize(path,_profile);
                }
            }
            catch (Exception e)
            {
                Logging.WriteError("SaveOnClick(object o, RoutedEventArgs s): " + e);
            }
        }
        private void ProfileMakerWindow_OnClosing(object o, CancelEventArgs s)
        {
            MessageBoxResult result = MessageBox.Show(robotManager.Translate.Get("closed_without_saving?"), @"FisherbotPath", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                // Answering anything but Yes cancels the close, so the window stays open with its
                // edits intact.
                s.Cancel = true;
            }
            else
            {
                // The editor controls are shut down only once the close is confirmed.
                ProfileMakerControl.Close();
                BlacklistControl.Close();
            }
        }
    }
}
