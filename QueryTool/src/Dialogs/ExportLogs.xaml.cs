using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Castle.ActiveRecord;
using QueryTool.Logging;
using QueryToolModels;

namespace QueryTool.Dialogs
{
    /// <summary>
    /// Exports the logs selected in a grid as reports: the user picks one of the offered report
    /// options and the output folder. BuildLogFilename and ExportSingle also serve the "export"
    /// command line.
    /// </summary>
    public partial class ExportLogs : Window
    {
        public List<object> SelectedItems { get; set; } = new List<object>();

        public ObservableCollection<LogOptions> LogOptions { get; set; } = new ObservableCollection<LogOptions>();

        public ExportLogs()
        {
            InitializeComponent();
            folderTextBox.Text = Properties.Settings.Default.LogPath;
            Loaded += (sender, e) =>
            {
                optionsCombo.ItemsSource = LogOptions;
                optionsCombo.SelectedIndex = 0;
            };
        }

        private void OnClickChooseFolder(object sender, RoutedEventArgs e)
        {
            var folderChooser = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = "Select the folder that the reports are written to.",
                SelectedPath = folderTextBox.Text
            };
            if (folderChooser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                folderTextBox.Text = folderChooser.SelectedPath;
            }
        }

        private void OnClickExport(object sender, RoutedEventArgs e)
        {
            var options = (LogOptions)optionsCombo.SelectedItem;
            if (options == null || !Directory.Exists(folderTextBox.Text))
            {
                MessageBox.Show("Please choose a report and an existing output folder.");
                return;
            }

            int written = 0;
            var jobs = new List<string>();
            try
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                foreach (var log in SelectedItems)
                {
                    // A consolidated report covers the whole job, so only the first log of each
                    // job is exported.
                    if (options.Format == ReportFormat.Consolidated && log is DiskOperationLog diskLog)
                    {
                        if (jobs.Contains(diskLog.JobUUID))
                        {
                            continue;
                        }
                        jobs.Add(diskLog.JobUUID);
                    }
                    ExportSingle(log, options, BuildLogFilename(log, folderTextBox.Text, "", options.Extension));
                    written++;
                }
                statusText.Text = $"{written} reports written to {folderTextBox.Text}";
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Export failed after {written} reports: {ex.Message}");
            }
            finally
            {
                Cursor = null;
            }
        }

        /// <summary>
        /// The full path of one log's report. The pattern takes the tokens {UUID} (an Android
        /// log's WipeID), {JobUUID}, {Serial} (the drive or device serial) and {StartTime}; an
        /// empty pattern means {UUID}. Characters that a file name cannot hold become "_", and
        /// the extension, which has its dot, is appended.
        /// </summary>
        public static string BuildLogFilename(object log, string path, string pattern, string extension)
        {
            string uuid = "", jobUUID = "", serial = "";
            DateTime startTime = DateTime.MinValue;
            switch (log)
            {
                case DiskOperationLog disk:
                    (uuid, jobUUID, serial, startTime) = (disk.UUID, disk.JobUUID, disk.HardDisk?.Serial, disk.StartTime);
                    break;
                case AndroidOperationLog android:
                    (uuid, serial, startTime) = (android.WipeID, android.AndroidDevice?.SerialNumber, android.StartTime);
                    break;
                case IOSOperationLog ios:
                    (uuid, serial, startTime) = (ios.UUID, ios.IOSDevice?.Serial, ios.StartTime);
                    break;
            }

            string name = (string.IsNullOrEmpty(pattern) ? "{UUID}" : pattern)
                .Replace("{UUID}", uuid)
                .Replace("{JobUUID}", jobUUID)
                .Replace("{Serial}", serial)
                .Replace("{StartTime}", startTime.ToString("yyyyMMdd-HHmmss"));
            name = new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            return Path.Combine(path, name + extension);
        }

        /// <summary>
        /// Writes one log with the writer that options.Type names, inside a session so that the
        /// writers can load what the log links to. Each file gets a new writer and a copy of the
        /// options, since the writers keep per-document state and change Hardware for old tools.
        /// </summary>
        public static void ExportSingle(object log, LogOptions options, string filename)
        {
            var copy = new LogOptions() { Name = options.Name, Type = options.Type, Format = options.Format, Hardware = options.Hardware };
            using (new SessionScope(FlushAction.Never))
            {
                switch (log)
                {
                    case DiskOperationLog disk:
                        disk = ActiveRecordMediator<DiskOperationLog>.FindByPrimaryKey(disk.Id);
                        switch (copy.Type)
                        {
                            case ReportType.Pdf: new PdfLogger().Create(disk, copy, filename); break;
                            case ReportType.Xml: new XmlLogger().Create(disk, copy, filename); break;
                            case ReportType.Html: HtmlLog.Create(disk, copy, filename); break;
                            case ReportType.Csv: CsvLog.Create(disk, copy, filename); break;
                        }
                        break;
                    case AndroidOperationLog android:
                        android = ActiveRecordMediator<AndroidOperationLog>.FindByPrimaryKey(android.Id);
                        if (copy.Type == ReportType.Pdf) new PdfLogger().Create(android, copy, filename);
                        else new XmlLogger().Create(android, copy, filename);
                        break;
                    case IOSOperationLog ios:
                        ios = ActiveRecordMediator<IOSOperationLog>.FindByPrimaryKey(ios.Id);
                        if (copy.Type == ReportType.Pdf) new PdfLogger().Create(ios, copy, filename);
                        else new XmlLogger().Create(ios, copy, filename);
                        break;
                }
            }
        }
    }
}
