/*
 * Binds the plugin's settings and digsite list to this WPF panel and writes them back to disk. The
 * constructor fills the grid with every digsite zone and copies the current setting values into
 * the text boxes and checkboxes. Each key release or mouse leave on the control calls
 * SaveGuiFields, which parses the fields, saves the settings object and rewrites the digsite XML
 * file. The add and location buttons change the shared List behind the grid in place, then rebind
 * it so the rows redraw.
 */
using rStyle;
using rStyle.Controls;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using wManager.Wow.Class;
using wManager.Wow.Helpers;
using Archaeologist.Bot;
using robotManager.Helpful;
using wManager.Wow.ObjectManager;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using robotManager.Products;

namespace Archaeologist
{
	public partial class SettingsUserControl : UserControl
	{
        public SettingsUserControl()
        {
            try
            {
                // Must run first, because the named controls used below are created here.
                this.InitializeComponent();
                this.InitializeStrings();
                // The grid edits this List directly, so later saves serialize whatever rows the
                // user changed or added.
                List<Digsite> digsites = Archaeology.GetAllDigsitesZone();
                ListDigsitesDgv.ItemsSource = digsites;
                
                SolvingEveryXMin.Text = ArchaeologistSetting.CurrentSetting.SolvingEveryXMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
                MaxTryByDigsite.Text = ArchaeologistSetting.CurrentSetting.MaxTryByDigsite.ToString(System.Globalization.CultureInfo.InvariantCulture);
                CheckBoxHarvest.IsChecked = ArchaeologistSetting.CurrentSetting.Harvest;
                CheckBoxCompleteFragments.IsChecked = ArchaeologistSetting.CurrentSetting.CompleteFragments;
            }
            catch (Exception exception)
            {
                // Failures are logged rather than thrown, so the panel still loads, possibly with
                // empty fields.
                Logging.WriteError(nameof(SettingsUserControl) + exception, true);
            }
        }

        private void InitializeStrings()
        {
            LabelSolveAfter.Content = robotManager.Translate.Get("LabelSolveAfter");
            LabelFragments.Content = robotManager.Translate.Get("LabelFragments");
            LabelAttemptsPerPoint.Content = robotManager.Translate.Get("LabelAttemptsPerPoint");
            ButtonAdd.Content = robotManager.Translate.Get("ButtonAdd");
            ButtonLocation.Content = robotManager.Translate.Get("ButtonLocation");
            CheckBoxHarvest.Content = robotManager.Translate.Get("CheckBoxForbidHarvest");
            CheckBoxCompleteFragments.Content = robotManager.Translate.Get("CheckBoxCompleteFragments");
        }

		/// <summary>
		/// Runs on every keystroke, so each partial edit is written to disk at once.
		/// </summary>
		private void SaveGuiFields()
        {
            try
            {
                // A string literal is interned, so any code locking the same literal shares this
                // lock with the save.
                lock ("PluginCreation")
                {
                    uint value;
                    // Empty, negative or non-numeric text fails to parse and leaves the stored
                    // value unchanged, e.g. "-5" or "abc" keep the old interval.
                    if (UInt32.TryParse(SolvingEveryXMin.Text, out value))
                    {
                        ArchaeologistSetting.CurrentSetting.SolvingEveryXMin = (int)value;
                    }
                    if (UInt32.TryParse(MaxTryByDigsite.Text, out value))
                    {
                        ArchaeologistSetting.CurrentSetting.MaxTryByDigsite = (int)value;
                    }
                    // An indeterminate checkbox (null) is saved as false.
                    ArchaeologistSetting.CurrentSetting.Harvest = (CheckBoxHarvest.IsChecked == true);
                    ArchaeologistSetting.CurrentSetting.CompleteFragments = (CheckBoxCompleteFragments.IsChecked == true);

                    ArchaeologistSetting.CurrentSetting.Save();
                    // Overwrites Digsites.xml in the application's startup folder with the grid's
                    // full current list.
                    XmlSerializer.Serialize(System.Windows.Forms.Application.StartupPath + "\\Digsites.xml", ListDigsitesDgv.ItemsSource);
                }

            }
            catch (Exception exception)
            {
                Logging.WriteError(nameof(SettingsUserControl) + exception, true);
            }
        }


        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var tempList = (List<Digsite>)ListDigsitesDgv.ItemsSource;
				// A plain List sends no change notice, so the source is cleared and reassigned to
				// make the grid show the new row.
				ListDigsitesDgv.ItemsSource = null;
				if (tempList != null)
				{
                    // The new row starts inactive with placeholder values for the user to edit.
                    tempList.Add(new Digsite { Active = false, Name = "Loquois Fiz", ContinentId = 0, Position = new Vector3(0, 0, 0, "Orgrimmar"), PriorityDigsites = 1, Px = "1", Py = "1" });
                    ListDigsitesDgv.ItemsSource = tempList;
                    if (ListDigsitesDgv.Items.Count > 0)
                    {
                        try
                        {
                            // Selects the row just appended so it can be edited or located at
                            // once.
                            ListDigsitesDgv.SelectedIndex = ListDigsitesDgv.Items.Count - 1;
                        }
                        catch
                        {
                            return;
                        }
                    }
				}
			}
			catch (Exception exception)
            {
                Logging.WriteError(nameof(SettingsUserControl) + exception, true);
            }

        }
        
        private void ButtonLocation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ListDigsitesDgv.SelectedIndex >= 0)
                {
                    int index = ListDigsitesDgv.SelectedIndex;
                    var tempList = (List<Digsite>)ListDigsitesDgv.ItemsSource;
                    // Guards against a selection past the end of the list, such as the grid's
                    // blank new-item row.
                    if (tempList != null && index <= (tempList.Count - 1))
                    {
						ListDigsitesDgv.ItemsSource = null;
						// Copies the player's current coordinates into the selected digsite while
						// the grid is detached, so the rebind shows them.
						tempList[index].PositionX = ObjectManager.Me.Position.X;
                        tempList[index].PositionY = ObjectManager.Me.Position.Y;
                        tempList[index].PositionZ = ObjectManager.Me.Position.Z;
                        ListDigsitesDgv.ItemsSource = tempList;
                    }
                }
            }
			catch (Exception exception)
            {
                Logging.WriteError(nameof(SettingsUserControl) + exception, true);
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            SaveGuiFields();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            SaveGuiFields();
        }

	}
}
