/*
 * Keeps the party settings panel in step with PartySetting.CurrentSetting: the constructor
 * translates the labels and then copies the stored values into the controls, and every mouse-leave
 * or key release copies them back and saves. Both directions log any exception instead of letting
 * it reach the UI.
 */
using Party.Bot;
using rStyle;
using robotManager.Helpful;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Party
{
    /// <summary>
    /// Party settings: heal bot and follow options.
    /// </summary>
    public partial class SettingsUserControl : UserControl
    {
        public SettingsUserControl()
        {
            InitializeComponent();
            TranslateText();
            // Must follow InitializeComponent, since loading writes into the named controls it
            // creates.
            LoadUserSetting();
        }

        private void TranslateText()
        {
            HealBotCheckBox.Translate();
            FollowDistanceLabel.Translate();
            FollowNameLabel.Translate();
        }

        /// <summary>
        /// Save user settings
        /// </summary> 
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            SaveUserSetting();
        }

        /// <summary>
        /// Fires on every key release, so each keystroke in a text box triggers a full save.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            SaveUserSetting();
        }

        private void SaveUserSetting()
        {
            try
            {
                // An unset (null) checkbox state is saved as false.
                PartySetting.CurrentSetting.HealBot = HealBotCheckBox.IsChecked == true;

                uint value;
                // Text that is not a whole non-negative number, such as "-5", "12.5" or empty,
                // leaves the stored distance unchanged instead of zeroing it.
                if (uint.TryParse(FollowDistanceTextBox.Text, out value))
                {
                    PartySetting.CurrentSetting.FollowDistance = value;
                }

                PartySetting.CurrentSetting.FollowName = FollowNameTextBox.Text;

                
                PartySetting.CurrentSetting.Save();
            }
            catch (Exception ex)
            {
                Logging.WriteError("SettingsUserControl > SaveUserSetting(): " + ex, true);
            }
        }

        private void LoadUserSetting()
        {
            try
            {
                HealBotCheckBox.IsChecked = PartySetting.CurrentSetting.HealBot;
                
                FollowDistanceTextBox.Text = PartySetting.CurrentSetting.FollowDistance.ToString(System.Globalization.CultureInfo.InvariantCulture);

                FollowNameTextBox.Text = PartySetting.CurrentSetting.FollowName;
            }
            catch (Exception ex)
            {
                Logging.WriteError("SettingsUserControl > LoadUserSetting(): " + ex, true);
            }
        }
    }
}
