/*
 * Binds the add-on's settings to this panel's controls in both directions. On construction the
 * controls are labelled and then filled from the shared current setting. After that, every key
 * release and every time the mouse leaves the panel copies all control values back and saves them,
 * so edits persist without a save button. The profile combo box rebuilds its list of XML files
 * under the Profiles folder whenever the mouse enters it, keeping whatever text was there. A
 * button opens the path editor window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fisherbot.Bot;
using Fisherbot.Profile;
using robotManager.Helpful;

namespace Fisherbot
{
    public partial class SettingsUserControl
    {
        public SettingsUserControl()
        {
            InitializeComponent();
            Translate();
            CurrentSettingToInterface();
        }
        /// <summary>
        /// Only labels, check boxes and the button are translated; the text boxes and combo box
        /// hold user values and are left alone.
        /// </summary>
        private void Translate()
        {
            UseLureCheckBox.Translate();
            LureNameLabel.Translate();
            FishingPoleNameLabel.Translate();
            ProfileLabel.Translate();
            PrecisionModeCheckBox.Translate();
            ProfileCreatorButton.Translate();
            WeaponNameLabel.Translate();
            FishSchoolCheckBox.Translate();
        }
        /// <summary>
        /// Every field is written on each call, not just the one that changed, and a check box in
        /// the indeterminate (null) state is stored as false.
        /// </summary>
        private void Save()
        {
            try
            {
                FisherbotSetting.CurrentSetting.UseLure = UseLureCheckBox.IsChecked??false;
                FisherbotSetting.CurrentSetting.LureName = LureNameTextBox.Text;
                FisherbotSetting.CurrentSetting.FishSchool = FishSchoolCheckBox.IsChecked??false;
                // Reads Text rather than the selected item, so a typed path that is not in the
                // list is saved as well.
                FisherbotSetting.CurrentSetting.FishSchoolProfil = ProfileComboBox.Text;
                FisherbotSetting.CurrentSetting.PrecisionMode = PrecisionModeCheckBox.IsChecked??false;
                FisherbotSetting.CurrentSetting.FisherbotPoolName = FishingPoleNameTextBox.Text;
                FisherbotSetting.CurrentSetting.WeaponName = WeaponNameTextBox.Text;
                // Because this runs on every key release, the stored setting follows each
                // keystroke.
                FisherbotSetting.CurrentSetting.Save();
            }
            catch (Exception e)
            {
                Logging.WriteError("SaveSettings(object o, RoutedEventArgs s): " + e);
            }
        }

        /// <summary>
        /// Called only from the constructor, so changes made to the current setting elsewhere
        /// afterwards are not shown in this panel.
        /// </summary>
        private void CurrentSettingToInterface()
        {
            try
            {
                // Fishing
                UseLureCheckBox.IsChecked = FisherbotSetting.CurrentSetting.UseLure;
                LureNameTextBox.Text = FisherbotSetting.CurrentSetting.LureName;
                FishSchoolCheckBox.IsChecked = FisherbotSetting.CurrentSetting.FishSchool;
                ProfileComboBox.Text = FisherbotSetting.CurrentSetting.FishSchoolProfil;
                PrecisionModeCheckBox.IsChecked = FisherbotSetting.CurrentSetting.PrecisionMode;
                FishingPoleNameTextBox.Text = FisherbotSetting.CurrentSetting.FisherbotPoolName;
                WeaponNameTextBox.Text = FisherbotSetting.CurrentSetting.WeaponName;
            }
            catch (Exception e)
            {
                Logging.WriteError("CurrentSettingToInterface(): " + e);
            }
        }

        private void UpdateProfileList()
        {
            try
            {
                // The text is kept before the items are cleared and restored afterwards, so
                // rebuilding the list does not lose the current choice.
                string path = ProfileComboBox.Text;
                ProfileComboBox.Items.Clear();
                // Searches the Profiles folder and its subfolders for .xml files and adds each
                // match as returned.
                foreach (string paths in Others.GetFilesDirectoryAndSubDirectory(System.Windows.Forms.Application.StartupPath + @"\Profiles\", @"*.xml"))
                {
                    ProfileComboBox.Items.Add(paths);
                }
                ProfileComboBox.Text = path;
            }
            catch (Exception e)
            {
                Logging.WriteError("UpdateProfileList(): " + e);
            }
        }
        private void SettingsUserControl_OnMouseLeave(object o, MouseEventArgs s)
        {
            Save();
        }
        private void SettingsUserControl_OnKeyUp(object o, KeyEventArgs s)
        {
            Save();
        }
        /// <summary>
        /// Refreshing on hover lets profiles just saved from the editor appear without reopening
        /// the panel.
        /// </summary>
        private void ProfileComboBox_OnMouseEnter(object o, MouseEventArgs s)
        {
            UpdateProfileList();
        }

        private void OpenProfileMaker(object o, RoutedEventArgs s)
        {
            // Show is non-modal and each click creates a new topmost window, so several editors
            // can be open at once.
            new ProfileMakerWindow{Topmost = true}.Show();
        }
    }
}
