using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace QueryTool.Dialogs
{
    /// <summary>
    /// Imports XML log files into the database: the Import Logs window, and the engine of the
    /// "import" command line, which calls Import without showing the window.
    /// </summary>
    public partial class ImportLogs : Window
    {
        private const string RESULT_IMPORTED = "Imported";
        private const string RESULT_FOUND = "Already in the database";

        private readonly List<string> files = new List<string>();

        public ObservableCollection<string> Results { get; } = new ObservableCollection<string>();

        public ImportLogs()
        {
            InitializeComponent();
            resultList.ItemsSource = Results;
        }

        private void OnClickAddFiles(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                Multiselect = true,
                Filter = "Log files (*.xml, *.enc)|*.xml*;*.enc|All files (*.*)|*.*"
            };
            if (dlg.ShowDialog(this) == true)
            {
                foreach (var file in dlg.FileNames)
                {
                    if (!files.Contains(file))
                    {
                        files.Add(file);
                        fileList.Items.Add(file);
                    }
                }
            }
        }

        private async void OnClickImport(object sender, RoutedEventArgs e)
        {
            importButton.IsEnabled = false;
            Results.Clear();
            await Import(files.ToArray(), passwordBox.Password, validateCheckBox.IsChecked == true);
            importButton.IsEnabled = true;
        }

        /// <summary>
        /// Imports the files one by one, reporting each file's result and then the totals, in the
        /// window and on the console.
        /// </summary>
        public async Task Import(string[] files, string decryptionPassword, bool validateSecurityCodes)
        {
            int imported = 0;
            int found = 0;
            foreach (var file in files)
            {
                string result = await Task.Run(() => ImportFile(file, decryptionPassword, validateSecurityCodes));
                if (result == RESULT_IMPORTED)
                {
                    imported++;
                }
                else if (result == RESULT_FOUND)
                {
                    found++;
                }
                Report($"{Path.GetFileName(file)}: {result}");
            }

            string totals = $"{files.Length} files: {imported} imported, {found} already in the database, {files.Length - imported - found} not imported";
            Report(totals);
            totalsText.Text = totals;
        }

        private void Report(string line)
        {
            Console.WriteLine(line);
            Results.Add(line);
        }

        /// <summary>
        /// A new importer for each file, since XmlLogImport keeps per-file state that it never
        /// resets. Saving runs outside ImportXML's own error handling, so a database error is
        /// caught here and reported for the file.
        /// </summary>
        private static string ImportFile(string file, string decryptionPassword, bool validateSecurityCodes)
        {
            bool bFoundLog = false;
            bool bValidLog = true;
            bool bInvalidPassword = false;
            try
            {
                if (!new XmlLogImport().ImportXML(file, decryptionPassword, validateSecurityCodes, ref bFoundLog, ref bValidLog, ref bInvalidPassword))
                {
                    return bInvalidPassword ? "The password cannot decrypt the file" : "Not a log file";
                }
            }
            catch (Exception e)
            {
                return "Error: " + e.Message;
            }

            if (!bValidLog)
            {
                return "The security code does not match; not imported";
            }
            return bFoundLog ? RESULT_FOUND : RESULT_IMPORTED;
        }
    }
}
