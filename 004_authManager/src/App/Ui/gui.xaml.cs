/*
 * Runs a key-picker dialog. When the window initializes, it reads keys from key.txt in the
 * authManager folder beside the executable into a list box. Every add or remove writes the whole
 * list back. A second file, date.txt, keeps one line per list position with the date that key was
 * last used to log in, so line i always belongs to list item i and is padded, updated or shortened
 * to match. Logging in stores the trimmed text-box value and closes the window, and GetSelectedKey
 * then returns it. A use_key_from_file command-line argument makes the window log in by itself
 * once it has loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using robotManager.Helpful;
using Application = System.Windows.Forms.Application;

namespace App.Ui {
    /// <summary>
    /// Логика взаимодействия для gui.xaml
    /// </summary>
    internal partial class KeyLoginWindow : Window {

        /// <summary>
        /// Holds the key chosen at login; it stays empty if the window is closed any other way.
        /// </summary>
        string private_key;

		// Конструктор, выполняющий действия при создании объекта
        public KeyLoginWindow() {

            private_key = "";

            // Выполнить инициализацию компонентов
            this.InitializeComponent();

			// Попробовать
            try {
                // перевести
                this.Title = robotManager.Translate.Get("База Авторизационных Ключей");
            } catch {
            }
        }

		// Вернуть
        public string GetSelectedKey() {
            // Read this after the window has closed, since only buttonLogin_Click assigns the
            // field.
            return this.private_key;
        }

        private void listBoxListKey_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectedItem is null when nothing is selected, and then the else branch clears the
            // text box.
            if (!String.IsNullOrWhiteSpace(this.listBoxListKey.SelectedItem as string)) {
                this.textBoxCurrentKey.Text = this.listBoxListKey.SelectedItem as string;
                // Обновить текст
                this.buttonLogin.Content = (robotManager.Translate.Get("Авторизоваться как") + ": " + robotManager.Translate.Get("ключ")) + " " + this.getLicenseInfoInFile(this.listBoxListKey.SelectedIndex);
            } else {
                this.textBoxCurrentKey.Text = "";
            }
        }

        private string getLicenseInfoInFile(int index) {
			// если существует
            if (Others.ExistFile(Application.StartupPath + "\\authManager\\date.txt")) {
				// Массив строк
                string[] m_dates = System.IO.File.ReadAllLines(Application.StartupPath + "\\authManager\\date.txt", System.Text.Encoding.Default);
                // The catch covers the index running past the array; any miss falls through and
                // returns an empty string.
                try {
                    if (m_dates.Length >= index) {
                        return m_dates[index];
                    }
                } catch {
                }
            }
            return "";
        }

		// Записать в файл в соответствии с
        private void writeInFileLicenseInfoByIndex(int index) {
			// Попробовать
            try {
                // Only the key currently selected and shown unchanged in the text box gets a date,
                // so a typed key that is not in the list records nothing.
                if (index < 0 || String.IsNullOrWhiteSpace(this.textBoxCurrentKey.Text) || this.listBoxListKey.SelectedItem as string != this.textBoxCurrentKey.Text) {
                    return;
                }
                if (Others.ExistFile(Application.StartupPath + "\\authManager\\date.txt") == false) {
                    Others.WriteFile(Application.StartupPath + "\\authManager\\date.txt", "");
                }
				// в список строк получить все строки из Система
                List<string> m_dates = System.IO.File.ReadAllLines(Application.StartupPath + "\\authManager\\date.txt", System.Text.Encoding.Default).ToList<string>();
                try {
                    if (m_dates.Count - 1 < index) {
                        while (m_dates.Count - 1 < index) {
                            m_dates.Add("");
                        }
                    }
                } catch {
                }
                // Stored as day.month.two-digit-year, for example 05.03.22.
                m_dates[index] = DateTime.Now.ToString("dd.MM.yy");
                Others.WriteFile(Application.StartupPath + "\\authManager\\date.txt", Others.ArrayToTextByLine(m_dates.ToArray<string>()));
            } catch {
            }
        }

		// Удалить информацию о файле на основе
        private void removeLicenseInfoInFileByIndex(int index) {
			// Попробовать
            try {
				// Если не действителен
                if (index < 0 || String.IsNullOrWhiteSpace(this.textBoxCurrentKey.Text) || this.listBoxListKey.SelectedItem as string != this.textBoxCurrentKey.Text) {
                    // Uses the same guard as the date writer, so a date is removed only for the
                    // selected, unedited key.
                    return;
                }
                if (Others.ExistFile(Application.StartupPath + "\\authManager\\date.txt") == false) {
                    Others.WriteFile(Application.StartupPath + "\\authManager\\date.txt", "");
                }
				// Создать список строк
                List<string> m_dates = System.IO.File.ReadAllLines(Application.StartupPath + "\\authManager\\date.txt", System.Text.Encoding.Default).ToList<string>();
                try {
                    // If the file has no line at this index, it is left as it is.
                    if (m_dates.Count - 1 < index) {
                        return;
                    }
                } catch {
                }
                // Removing the line, rather than blanking it, moves later dates up by one so they
                // stay aligned with the list after the item is removed.
                m_dates.RemoveAt(index);
                Others.WriteFile(Application.StartupPath + "\\authManager\\date.txt", Others.ArrayToTextByLine(m_dates.ToArray<string>()));
            } catch {
            }
        }

        private void buttonAddKey_Click(object sender, RoutedEventArgs e) {
            if (!String.IsNullOrWhiteSpace(this.textBoxCurrentKey.Text)) {
                // An exact-text duplicate is rejected, and nothing is saved.
                foreach (string listedKey in this.listBoxListKey.Items) {
                    if (listedKey == this.textBoxCurrentKey.Text) {
                        return;
                    }
                }
                this.listBoxListKey.Items.Add(this.textBoxCurrentKey.Text.Trim());
				// Selecting the new last item fires SelectionChanged, which refreshes the text box
				// and the login button caption.
				this.listBoxListKey.SelectedIndex = this.listBoxListKey.Items.Count-1;
                this.saveKeys();
            }
        }

        private void buttonDellKey_Click(object sender, RoutedEventArgs e) {
            if (!String.IsNullOrWhiteSpace(this.textBoxCurrentKey.Text)) {
                foreach (string listedKey in this.listBoxListKey.Items) {
                    if (listedKey == this.textBoxCurrentKey.Text) {
                        // The date line is removed before the item, while SelectedIndex still
                        // points at it.
                        this.removeLicenseInfoInFileByIndex(this.listBoxListKey.SelectedIndex);
                        // Returning right after Remove keeps the foreach from going on over the
                        // changed collection.
                        this.listBoxListKey.Items.Remove(listedKey);
                        this.saveKeys();
                        return;
                    }
                }
            }
        }

        private void buttonLogin_Click(object sender, RoutedEventArgs e) {
            // The selected index gets today's date before the key is taken and the window closes.
            this.writeInFileLicenseInfoByIndex(this.listBoxListKey.SelectedIndex);
            this.private_key = this.textBoxCurrentKey.Text.Trim();
            this.Close();
        }
        

        private void saveKeys() {
            if (this.listBoxListKey.Items.Count > 0) {
				// The folder is created first because StreamWriter does not create missing
				// directories.
				System.IO.Directory.CreateDirectory(Application.StartupPath + "\\authManager");
                // The file is overwritten in list order, which keeps its positions matched with
                // date.txt.
                var m_keyFile = new System.IO.StreamWriter(Application.StartupPath + "\\authManager\\key.txt");
                foreach (string key in this.listBoxListKey.Items) {
                    // Each key is passed through Others.StringToEncryptString; the loader reverses
                    // this with Others.EncryptStringToString.
                    m_keyFile.WriteLine(Others.StringToEncryptString(key));
                }
                m_keyFile.Close();
            } else {
                // An empty list deletes key.txt instead of leaving an empty file.
                string m_filename = Application.StartupPath + "\\authManager\\key.txt";
                if (System.IO.File.Exists(m_filename)) {
                    System.IO.File.Delete(m_filename);
                }
            }
        }

        private void Window_Initialized(object sender, EventArgs e) {
            this.buttonAddKey.ToolTip = robotManager.Translate.Get("Нажмите чтобы добавить новый ключ в список") + " (" + robotManager.Translate.Get("ПКМ - добавить активный ключ в список");
            this.buttonDellKey.ToolTip = robotManager.Translate.Get("Нажмите чтобы удалить активный ключ из списка") + " (" + robotManager.Translate.Get("ПКМ - удалить активный ключ из списка");
            this.textBoxCurrentKey.ToolTip = robotManager.Translate.Get("Активный ключ");
			this.buttonLogin.ToolTip = robotManager.Translate.Get("Авторизация под активным ключом");
			// Setting SelectedIndex below fires SelectionChanged, which replaces this caption with
			// one that shows the key's date.
			this.buttonLogin.Content = robotManager.Translate.Get("Авторизоваться");

            System.IO.Directory.CreateDirectory(Application.StartupPath + "\\authManager");

            if (Others.ExistFile(Application.StartupPath + "\\authManager\\key.txt")) {
				string[] m_avKeys = System.IO.File.ReadAllLines(Application.StartupPath + "\\authManager\\key.txt", System.Text.Encoding.Default);
                try {
                    foreach (string m_encryptedKey in m_avKeys) {
                        string m_key = Others.EncryptStringToString(m_encryptedKey);
                        // Lines that come back blank are skipped, so their positions are not added
                        // to the list.
                        if (!String.IsNullOrWhiteSpace(m_key)) {
                            this.listBoxListKey.Items.Add(m_key);
                        }
                    }
                    if (this.listBoxListKey.Items.Count > 0) {
                        this.listBoxListKey.SelectedIndex = 0;
                        this.textBoxCurrentKey.Text = this.listBoxListKey.SelectedItem as string;
                    }
                } catch {
                }
            }

            // This runs when no key was loaded, so the box then shows a prompt instead of a key.
            if (String.IsNullOrWhiteSpace(this.textBoxCurrentKey.Text)) {
				// Текст это введите свой ключ
                this.textBoxCurrentKey.Text = ("Введите свой ключ");
            }
        }

        /// <summary>
        /// Initialized has already filled the list and selected index 0, so an automatic login uses
        /// the first key.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
			// если длины списка
            if (this.listBoxListKey.Items.Count > 0) {
				// получить аргументы командной строки
				// массив строк
                string[] args = Environment.GetCommandLineArgs();
				// Dashes are stripped and all arguments are joined together. For example, app.exe
				// --use_key_from_file becomes app.exeuse_key_from_file, which the substring check
				// below matches.
				Func<string, string, string> concatWithoutDashes = delegate(string joined, string s) { return joined + s.Replace("-", ""); };
				string m_joinedArgs = args.Aggregate("", concatWithoutDashes);
				if (m_joinedArgs.Contains("use_key_from_file")) {
                    buttonLogin_Click(null, null);
				}
            }
        }

    }//Class_End
}
