/*
 * Hosts the login screen: it fills and applies the language choice, runs the license-key login
 * when the launch button is clicked, and can press that button by itself at load time.
 * InitTradLangue reads or creates the saved language setting under the startup folder, loads the
 * matching translation, then sets every caption through Translate.Get. Changing the language saves
 * the new name and runs InitTradLangue again. ConnectToBot shows the key dialog, starts the
 * license check and waits until LoginServer reports a connection.
 */
using App.Ui;
using robotManager;
using robotManager.Helpful;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Markup;
using System.IO;
using System.Diagnostics;
using System.Windows;
using Logging = robotManager.Helpful.Logging;
using Application = System.Windows.Forms.Application;
using Path = System.IO.Path;

namespace authManager
{
    public partial class LoginUserControl : UserControl, IComponentConnector
    {
        /// <summary>
        /// Product name passed to LoginServer.StartLicenseCheck together with the key; it should be
        /// set before the launch button is used.
        /// </summary>
        public string ProductName;

        public LoginUserControl()
        {

            InitializeComponent();

            InitTradLangue();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }

        /// <summary>
        /// Rebuilds the language list from scratch. "English" always comes first, followed by one
        /// entry per .lang file. Each file name has its last five characters cut off, so
        /// "French.lang" (length 11, Remove(6)) becomes "French".
        /// </summary>
        private void InitTradLangue()
        {
            comboBoxLangue.Items.Clear();
            comboBoxLangue.Items.Add("English");

            foreach (string str in Others.GetFilesDirectory(Application.StartupPath + @"\traduction\", "*.lang"))
                comboBoxLangue.Items.Add(str.Remove(str.Length - 1 - 4));
            // on check le fichier txt pour voir si la traduction est save
            string currentTrad = "";
            // A saved name is used only if its file still exists; otherwise currentTrad stays
            // empty and Translate.Reset runs below.
            if (Others.ExistFile(Application.StartupPath + @"\settings\Language"))
            {
                var fileNameTrad = Others.ReadFile(Application.StartupPath + @"\settings\Language", false);
                if (!string.IsNullOrEmpty(fileNameTrad))
                {
                    if (Others.ExistFile(Application.StartupPath + @"\traduction\" + fileNameTrad))
                    {
                        currentTrad = fileNameTrad;
                    }
                }
            }
            else
            {
                // On first run, the setting file is created here. It holds the system culture's
                // display name plus ".lang" if that translation loads, and an empty string if it
                // does not, so later runs take the branch above.
                Directory.CreateDirectory(Application.StartupPath + @"\settings");

                var fileNameTrad = CultureInfo.CurrentCulture.DisplayName + ".lang";

                // on check si le system courant a déja un language
                if (Translate.Load(fileNameTrad))
                {
                    Others.WriteFile(Application.StartupPath + @"\settings\Language", fileNameTrad);
                    currentTrad = fileNameTrad;
                }
                else
                {
                    Others.WriteFile(Application.StartupPath + @"\settings\Language", "");
                }
            }

            if (!string.IsNullOrWhiteSpace(currentTrad))
            {
                Translate.Load(currentTrad);
            }
            else
            {
                Translate.Reset();
            }

            //  on vérifie que le fichier trad existe !
            if (currentTrad.Contains(".lang"))
                comboBoxLangue.SelectedItem = currentTrad.Remove(currentTrad.Length - 1 - 4);
            //  on attribut fonction event
            comboBoxLangue.SelectionChanged += ExecuteSelectChangeTrad;

            textBlockLaunchBot.Text = Translate.Get("Lancer la guilde des codeurs");
            buttonLaunchBot.ToolTip = Translate.Get("Lancer le bot\r\n Les bots staff seront lancés en fonction de vos droits !");

            textRefresh.Text = Translate.Get("Refresh");
            buttonRefresh.ToolTip = Translate.Get("Rafraichir la liste des processus WoW et des personnages connectés.");

            textUrl.Text = Translate.Get("Notre site web");
        }

        /// <summary>
        /// Returns true at once when already connected. Otherwise it asks for a key through a modal
        /// dialog, writes a shortcut next to the executable, starts the license check and polls
        /// every 100 ms until connected. An empty key, or any exception, falls through to the error
        /// box and returns false.
        /// </summary>
        private bool ConnectToBot()
        {

            try
            {
                if (LoginServer.IsConnected)
                    return true;

                var login = new KeyLoginWindow();

                login.ShowDialog();
                var key = login.GetSelectedKey();

                if (!string.IsNullOrWhiteSpace(key))
                {
                    var path = Environment.CurrentDirectory + @"\" + Process.GetCurrentProcess().ProcessName +
                               ".exe";

                    robotManager.Helpful.Others.CreateShortcut(Environment.CurrentDirectory + @"\" + Process.GetCurrentProcess().ProcessName + ".lnk",
                        path,
                        "",
                        "Auth_Server PrineTra.com",
                        "",
                        Environment.CurrentDirectory + @"\");

                    LoginServer.StartLicenseCheck(key, ProductName);

                    while (!LoginServer.IsConnected)
                        Thread.Sleep(100);

                    return LoginServer.IsConnected;
                }
            }
            catch (Exception e)
            {
                Logging.WriteError("Check UserControl connect to bot: " + e, true);
            }

            MessageBox.Show(Translate.Get("Votre clé n'est pas dans votre langage !") + "\n", Translate.Get("Clé pas dans votre langage ou clé révoqué !"), MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }

        private void ButtonUrl_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Others.OpenWebBrowserOrApplication(Translate.Get("http://www.bot-site.example/"));
            }
            catch (Exception ex)
            {
                Logging.WriteError("ButtonUrl_OnClick(): " + ex, true);
            }
        }

        /// <summary>
        /// Saves the chosen name with ".lang" added, then rebuilds the list. The handler is removed
        /// first because InitTradLangue clears and reselects items and subscribes again at its end.
        /// Without the removal, the handler would fire again during the rebuild and be attached
        /// twice.
        /// </summary>
        private void ExecuteSelectChangeTrad(object sender, EventArgs e)
        {
            try
            {
                Directory.CreateDirectory(Application.StartupPath + @"\settings");
                Others.WriteFile(Application.StartupPath + @"\settings\Language", comboBoxLangue.SelectedItem + ".lang");
                comboBoxLangue.SelectionChanged -= ExecuteSelectChangeTrad;
                InitTradLangue();
            }
            catch (Exception ex)
            {
                Logging.WriteError("ExecuteSelectChangeTrad(): " + ex, true);
            }
        }

        /// <summary>
        /// Both buttons stay disabled while ConnectToBot runs synchronously on this thread, and
        /// they are re-enabled afterwards whatever the result.
        /// </summary>
        private void ButtonLaunchBot_OnClick(object sender, RoutedEventArgs e)
        {
            buttonRefresh.IsEnabled = false;
            buttonLaunchBot.IsEnabled = false;
            textBlockLaunchBot.Text = Translate.Get("Connexion...");
            ConnectToBot();
            textBlockLaunchBot.Text = Translate.Get("Lancer la guilde des codeurs");
            buttonRefresh.IsEnabled = true;
            buttonLaunchBot.IsEnabled = true;
        }

        private void AuthManagerUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Auto-connect is considered only when exactly one process is listed and it is already
            // selected.
            if (listBoxProcess.Items.Count == 1 && listBoxProcess.SelectedIndex == 0 &&
                System.Environment.GetCommandLineArgs().Length >= 1)
            {
                var args = System.Environment.GetCommandLineArgs();
                var extern_arg = "";

                // Arguments are joined without separators after stripping quotes, so
                // "-AutoConnect" is found anywhere in the joined text. For example, ["bot.exe",
                // "\"-AutoConnect\""] becomes "bot.exe-AutoConnect".
                foreach (string arg in args)
                {
                    extern_arg += arg.Replace("\"", "");
                }
                if (extern_arg.Contains("-AutoConnect"))
                {
                    buttonLaunchBot.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
            }
        }
    }
}
