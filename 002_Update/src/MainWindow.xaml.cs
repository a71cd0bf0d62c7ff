using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using UpdateManager;

namespace Update
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Relative path of the program to start after the update. It stays empty unless the first
        /// server file exists locally, and in that case the final click only exits.
        /// </summary>
        private string _programName = "";
        private readonly string _urlUpdate;
        /// <summary>
        /// Number of LogUpdate entries already shown in the text box; AddLog resumes from this
        /// index so each entry appears once.
        /// </summary>
        private int _lastLogId;
        /// <summary>
        /// Set on the first click of the update button; from then on a click launches the program
        /// and exits instead of updating again.
        /// </summary>
        private bool _updated;

        public MainWindow()
        {
            // Runs before InitializeComponent because, when arguments are present, it ends the
            // process and no window is ever created.
            GetUrlProtocol();
            InitializeComponent();
            string[] extractedDataCollection = ReadFileAllLines(System.Windows.Forms.Application.StartupPath + @"\Settings\update.conf");
            // ReadFileAllLines returns an empty array for a missing or unreadable file, so this
            // check covers both cases; the process is killed before the index below is read.
            if (extractedDataCollection.Length <= 0)
            {
                System.Windows.MessageBox.Show("Please download again this program on the website http://www.product-site.example/", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                Process.GetCurrentProcess().Kill();
            }
            _urlUpdate = extractedDataCollection[0];
            // The first config line is joined directly to the page name, so it is expected to
            // carry its own trailing separator.
            webBrowser.Navigate(_urlUpdate + "updateinfo.php");
            var timer = new DispatcherTimer();
            timer.Tick += AddLog;
            // LogUpdate is a shared static list that other code appends to, so it is polled every
            // 200 ms rather than observed.
            timer.Interval = new TimeSpan(0,0,0,0, 200);
            timer.Start();

            ButtonPackagesManagerUpdate();
        }

        internal void ButtonPackagesManagerUpdate()
        {
            // The label shows how many packages GetNoUpdatedPackages reports, e.g. three gives
            // "Packages Manager (3)"; zero drops the count.
            var list = UrlProtocol.GetNoUpdatedPackages();
            if(list.Count > 0)
            {
                packagesManagerButton.Content = "Packages Manager (" + list.Count + ")";
                return;
            }

            packagesManagerButton.Content = "Packages Manager";
        }

        /// <summary>
        /// Parses the command line. With one or more arguments every branch below ends in
        /// Process.Kill, so control returns to the caller only when no argument is given.
        /// </summary>
        internal static void GetUrlProtocol()
        {
            // If have 1 parameters
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                string[] parameters = Environment.GetCommandLineArgs();

                // Joins all arguments, including the executable path in element zero, into one
                // string with a leading space, so the flag checks below match anywhere in the
                // command line.
                string result = "";
                foreach (string parameter in parameters)
                    result += " " + parameter;

                // Silent mode installs required packages, runs the update, then reinstalls every
                // package in the stored list, all without showing a window.
                if (result.Contains("silent=true"))
                {
                    string[] extractedDataCollection = ReadFileAllLines(System.Windows.Forms.Application.StartupPath + @"\Settings\update.conf");
                    if (extractedDataCollection.Length <= 0)
                    {
                        System.Windows.MessageBox.Show("Please download again this program on the website http://www.product-site.example/", "Error",
                                                       MessageBoxButton.OK, MessageBoxImage.Hand);
                        Process.GetCurrentProcess().Kill();
                    }
                    var update = new UpdateManager.UpdateManager(extractedDataCollection[0]);
                    UrlProtocol.InstallPackagesRequired();
                    update.Update();

                    foreach(UrlProtocolXML urlProtocolXML in UrlProtocol.UrlProtocolListFile.UrlProtocolXML)
                    {
                        UrlProtocol.ReinstallPackage(urlProtocolXML);
                    }
                    Process.GetCurrentProcess().Kill();
                }

                // Uninstall mode removes each stored package before update.Uninstall. If both
                // flags are present, the silent branch has already killed the process, so this one
                // does not run.
                if (result.Contains("uninstall=true"))
                {
                    string[] extractedDataCollection = ReadFileAllLines(System.Windows.Forms.Application.StartupPath + @"\Settings\update.conf");
                    if (extractedDataCollection.Length <= 0)
                    {
                        System.Windows.MessageBox.Show("Please download again this program on the website http://www.product-site.example/", "Error",
                                                       MessageBoxButton.OK, MessageBoxImage.Hand);
                        Process.GetCurrentProcess().Kill();
                    }
                    var update = new UpdateManager.UpdateManager(extractedDataCollection[0]);

                    foreach (UrlProtocolXML urlProtocolXML in UrlProtocol.UrlProtocolListFile.UrlProtocolXML)
                    {
                        UrlProtocol.DeinstallPackage(urlProtocolXML);
                    }
                    update.Uninstall();
                    Process.GetCurrentProcess().Kill();
                }

                // Splits the string on '<'. Segment index i selects the field through the
                // UrlProtocolId cast, and indexes that match no case are ignored. Segment zero
                // holds everything before the first '<', including the executable path.
                string[] commandLineReplaced = result.Split('<');

                var urlProtocol = new UrlProtocolXML();
                for (int i = 0; i <= commandLineReplaced.Length - 1; i++)
                {
                    // Strips '>' closers, turns %20 back into spaces and trims, e.g. "
                    // <My%20Pack>" becomes "My Pack".
                    commandLineReplaced[i] = commandLineReplaced[i].Replace(">", "");
                    commandLineReplaced[i] = commandLineReplaced[i].Replace("%20", " ");
                    commandLineReplaced[i] = commandLineReplaced[i].Trim();
                    switch ((UrlProtocolId)i)
                    {
                        case UrlProtocolId.Url:
                            urlProtocol.UrlZip = commandLineReplaced[i];
                            break;

                        case UrlProtocolId.Name:
                            urlProtocol.Name = commandLineReplaced[i];
                            break;

                        case UrlProtocolId.Author:
                            urlProtocol.Author = commandLineReplaced[i];
                            break;

                        case UrlProtocolId.AutoUpdate:
                            // Any value other than "true", in any letter case, sets AutoUpdate to
                            // false.
                            urlProtocol.AutoUpdate = commandLineReplaced[i].ToLower() == "true";
                            break;

                    }
                }

                // Author, name and zip URL are required; AutoUpdate is not checked.
                if(string.IsNullOrWhiteSpace(urlProtocol.Author) || string.IsNullOrWhiteSpace(urlProtocol.Name) ||
                   string.IsNullOrWhiteSpace(urlProtocol.UrlZip))
                {
                    System.Windows.MessageBox.Show("UrlProtocol Incorrect.");
                    Process.GetCurrentProcess().Kill();
                }

                // Installs the described package, then opens the package manager modally so the
                // result can be seen before the process exits.
                UrlProtocol.InstallPackage(urlProtocol, false);

                var window = new PackageManager();
                window.ShowDialog();
                Process.GetCurrentProcess().Kill();
            }
        }

        private void AddLog(object sender, EventArgs e)
        {
            // Starts at _lastLogId so only entries added since the last tick are shown. Each one
            // is prepended, which keeps the newest at the top. The time stamp is taken when the
            // entry is displayed, not when it was logged.
            for (int i = _lastLogId; i <= UpdateManager.UpdateManager.LogUpdate.Count - 1; i++)
            {
                logTextBox.Text = String.Format("{0:00}:{1:00}:{2:00}", DateTime.Now.Hour, DateTime.Now.Minute,
                                                DateTime.Now.Second) + " - " + UpdateManager.UpdateManager.LogUpdate[i] +
                                  Environment.NewLine + logTextBox.Text;
                _lastLogId = (i + 1);
            }
        }

        /// <summary>
        /// First click updates on a worker thread and relabels the button; the next click launches
        /// _programName, if it is set, and exits.
        /// </summary>
        private async void UpdateButtonClick(object sender, RoutedEventArgs e)
        {
            if (_updated == false)
            {
                _updated = true;
                packagesManagerButton.IsEnabled = false;

                updateButton.Foreground = Brushes.Orange;
                updateButton.Content = "Install/Update in progress...";
                var update = new UpdateManager.UpdateManager(_urlUpdate);
                updateButton.Click -= UpdateButtonClick; // no click while the update runs off the UI thread
                // Both calls run in one background task in this order, so required packages are
                // installed before the update starts. Awaiting keeps the UI thread free for the
                // log timer.
                await System.Threading.Tasks.Task.Run(() => { UrlProtocol.InstallPackagesRequired(); update.Update(); });

                // Only the first server file is taken as the program to launch, and only if it
                // exists under the startup folder after the update.
                System.Collections.Generic.List<FileInfo> serverFiles = await System.Threading.Tasks.Task.Run(() => update.AllServerFiles());
                if (serverFiles.Count > 0)
                {
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\" + serverFiles[0].PathFile))
                    {
                        _programName = serverFiles[0].PathFile;
                    }
                }

                ButtonPackagesManagerUpdate();

                updateButton.Content = "FINISH - Click to close & launch " + _programName;
                updateButton.Foreground = Brushes.Green;
                packagesManagerButton.IsEnabled = true;
                // Re-attaching the handler allows clicks again; since _updated is now true, the
                // next click goes to the launch branch.
                updateButton.Click += UpdateButtonClick;
            }
            else
            {
                if(string.IsNullOrWhiteSpace(_programName) == false)
                {
                    var startInfo = new ProcessStartInfo
                                        {
                                            FileName = _programName,
                                            WorkingDirectory = System.Windows.Forms.Application.StartupPath + @"\"
                                        };
                    // The relative file name is started with the updater's own folder as working
                    // directory.
                    Process.Start(startInfo);
                }
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Reads every line into a new array. Any exception is logged to LogUpdate and yields an
        /// empty array, which callers treat as a missing configuration.
        /// </summary>
        private static string[] ReadFileAllLines(string path)
        {
            try
            {
                var stringCollection = new System.Collections.Specialized.StringCollection();
                using (var sr = new System.IO.StreamReader(path))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                        stringCollection.Add(line);
                }

                var lines = new string[stringCollection.Count];
                stringCollection.CopyTo(lines, 0);
                return lines;
            }
            catch (Exception exception)
            {
                UpdateManager.UpdateManager.LogUpdate.Add("ReadFileAllLines(string path): " + exception);
                return new string[0];
            }
        }

        void ButtonClickPackageManager(object sender, RoutedEventArgs e)
        {
            // Opens modally; the button count is refreshed after it closes because packages may
            // have been installed or removed there.
            var pm = new PackageManager();
            pm.ShowDialog();
            ButtonPackagesManagerUpdate();
        }
    }
}
