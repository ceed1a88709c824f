/*
 * Looks up a typed serial among hard disks and computers, takes the latest disk operation for the
 * matched disk or for each disk of a matched computer, and records one audit per operation with a
 * success, failed or incomplete result row. LoadData fills the shared Operations and Audits lists
 * and sets AuditType; ShowResult, OnClickDetail and the print handlers then read them, and
 * ClearData empties them between lookups. ShowResult colours the banners and builds a one-line
 * label document that the print handlers send to the printer. Database reads run inside a
 * SessionScope with FlushAction.Never, while the new audits are written as XML under LogPath and
 * saved after that scope closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.IO;

using System.Windows.Documents;
using System.Windows.Media;
using System.Drawing.Printing;

using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;
using NHibernate.Criterion;

using QueryToolModels;
using QueryTool.Dialogs;


using System.ComponentModel;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace QueryTool
{
    public partial class Audit : Window
    {
        const string dateFormat = "MMMM d, yyyy h:mm tt";
        /// <summary>
        /// HardDisk when one disk was chosen, Computer when a computer was chosen, Unknown after
        /// ClearData; ShowResult writes "HD" only for HardDisk and "COMP" otherwise.
        /// </summary>
        enum AuditTypes { Computer, HardDisk, Unknown };

        /// <summary>
        /// Values start at 1 because GetAuditLogResultsByType matches them against AuditLogResults
        /// row Ids, so eSuccess is 1, eFailed 2 and eIncomplete 3.
        /// </summary>
        enum AuditResultTypes { eSuccess = 1, eFailed, eIncomplete, eNotFound };

        /// <summary>
        /// Initialize runs ClearData, which empties the serial box, so the serial is set only after
        /// it.
        /// </summary>
        public Audit(string serial)
        {
            InitializeComponent();
            Initialize();

            serialTextBox.Text = serial;
            serialTextBox.SelectAll();
            serialTextBox.Focus();
        }

        void Initialize()
        {
            ClearData();

            printCheckBox.IsChecked = Properties.Settings.Default.PrintEnabled;
            LogPath = Properties.Settings.Default.LogPath;
            userNameTextBox.Text = Properties.Settings.Default.Username;
        }

        /// <summary>
        /// Builds a PDF from the first operation in a temporary file with a random GUID name and
        /// opens it with the shell's associated viewer; with no operations loaded it does nothing.
        /// </summary>
        void OnClickDetail(object sender, RoutedEventArgs e)
        {
            if (Operations.Count > 0)
            {
                this.Cursor = Cursors.Wait;
                using (new SessionScope(FlushAction.Never))
                {
                    try
                    {
                        // The operations were loaded in LoadData's earlier scope, so each is
                        // passed to Reattach inside this new scope before the logger reads it.
                        Operations.ForEach(x => { x.Reattach(); });

                        string outputFilePath = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".pdf";
                        // A single-disk audit gives Standard format with CurrentDiskOnly hardware;
                        // a Computer or Unknown audit gives Consolidated with Full hardware.
                        Logging.LogOptions options = new Logging.LogOptions() { Format = AuditType == AuditTypes.HardDisk ? Logging.ReportFormat.Standard : Logging.ReportFormat.Consolidated, 
                            Hardware = AuditType == AuditTypes.HardDisk ? Logging.HardwareDetails.CurrentDiskOnly : Logging.HardwareDetails.Full };

                        PdfLogger log = new PdfLogger();
                        log.Create(Operations[0], options, outputFilePath);

                        System.Diagnostics.Process.Start(outputFilePath);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                // The cursor is reset after the scope closes.
                this.Cursor = null;
            }

        }

        /// <summary>
        /// Returns the window to its empty state: banner backgrounds take the text box's background
        /// to drop the red or green, and the shared lists and AuditType are reset.
        /// </summary>
        void ClearData()
        {
            serialTextBox.Focus();
            serialTextBox.Clear();

            resultLabel.Content = "";
            resultLabel.Background = serialTextBox.Background;

            detailedResultlabel.Content = "";
            detailedResultlabel.Background = serialTextBox.Background;

            wipeDateLabel.Content = "";
            auditDateLabel.Content = "";

            Operations.Clear();
            Audits.Clear();
            AuditType = AuditTypes.Unknown;
        }

        /// <summary>
        /// When printing is enabled and no valid printer is set, offers the print dialog and stores
        /// the chosen queue's name; the label prints only if the printer is then valid, and the
        /// form is cleared in every case.
        /// </summary>
        private void OnClickPrint(object sender, RoutedEventArgs e)
        {
            if  (true == printCheckBox.IsChecked)
            {
                if (!printerSettings.IsValid)
                {
                    if (MessageBoxResult.Yes == MessageBox.Show("You don't have a valid printer. Would you like to set a default?", "No Printer", MessageBoxButton.YesNo))
                        if (true == printDialog.ShowDialog())
                            printerSettings.PrinterName = printDialog.PrintQueue.FullName;
                }

                if (printerSettings.IsValid)
                    printDialog.PrintDocument(((IDocumentPaginatorSource)labelTextBox.Document).DocumentPaginator, "Audit Label");

            }
            ClearData();
        }

        /// <summary>
        /// Finds the disks to audit, loads their latest operations, classifies each into a new
        /// AuditLog, shows the overall result, then writes and saves the audits.
        /// </summary>
        void LoadData(string serial)
        {
            // Defaults to HardDisk and switches to Computer only when a computer match supplies
            // the disk ids.
            AuditType = AuditTypes.HardDisk;
            Operations.Clear();
            Audits.Clear();

            serial = serial.Trim();

            try
            {
                this.Cursor = Cursors.Wait;
                using (new SessionScope(FlushAction.Never))
                {
                    List<int> ids = new List<int>();
                    // Both searches match the serial anywhere in the stored value and return at
                    // most 100 rows each, so "123" also matches "A1234".
                    List<HardDisk> disks = FindHardDisksBySerial(serial);
                    List<Computer> computers = FindComputersBySerial(serial);

                    int nTotal = disks.Count + computers.Count;

                    // Exactly one match is used directly; several open the selection dialog; none
                    // leaves ids empty and ends in "No disks found." For example 0 disks and 1
                    // computer take every disk of that computer.
                    if (nTotal == 1)
                    {
                        if (0 < disks.Count)
                        {
                            ids.Add(disks[0].Id);
                        }
                        else
                        {
                            ids = FindHardDisksByComputerId(computers[0].Id).Select(x => x.Id).ToList();
                            AuditType = AuditTypes.Computer;
                        }
                    }
                    else if (1 < nTotal)
                    {
                        // If the dialog is cancelled or returns neither type, ids stays empty and
                        // the result is "No disks found."
                        Dialogs.AuditSelection selector = new Dialogs.AuditSelection(disks, computers) { Owner = this };
                        if (true == selector.ShowDialog())
                        {
                            object o = selector.SelectedItem;
                            HardDisk d = o as HardDisk;
                            if (null != d)
                            {
                                ids.Add(d.Id);
                            }
                            else
                            {
                                Computer c = o as Computer;
                                if (null != c)
                                {
                                    ids.AddRange(FindHardDisksByComputerId(c.Id).Select(x => x.Id));
                                    AuditType = AuditTypes.Computer;
                                }
                            }
                        }
                    }


                    if (0 < ids.Count)
                    {
                        // figure out the last audit that was done, whether it's from VeriDrive or WipeDrive
                        DetachedCriteria crit = DetachedCriteria.For<DiskOperationLog>();
                            crit.Add(Restrictions.In("HardDisk.Id", ids.ToArray()));
                            crit.AddOrder(Order.Desc("StartTime"));

                        // if it's a computer, there might have been multiple operations on various hard drives, so the
                        // the selection above is part of the last audit done on each hard drive
                        if (AuditType == AuditTypes.Computer)
                        {
                            // All operations of the computer's disks come back newest first, are
                            // grouped by disk, and the newest of each group is kept. Example: disk
                            // 7 at 9:00 and 10:00, disk 8 at 8:00 gives disk 7's 10:00 operation,
                            // then disk 8's 8:00 one, since groups follow first appearance, so
                            // Operations[0] is the newest overall.
                            var ops = DiskOperationLog.FindAll(crit).ToList();
                            Operations.AddRange(ops.GroupBy(g => g.HardDisk.Id)
                                                        .Select(x => x.OrderByDescending(d => d.StartTime).FirstOrDefault()));
                        }
                        // otherwise just take the latest operation on our hard disk
                        else
                        {
                            // With the descending order FindFirst returns the newest operation, or
                            // null when the disk has none.
                            DiskOperationLog op = DiskOperationLog.FindFirst(crit);
                            if (null != op)
                                Operations.Add(op);
                        }

                        foreach (var o in Operations)
                        {
                            // Success is copied from the operation as is; the pass/fail banner
                            // follows the result row chosen below.
                            AuditLog log = new AuditLog { OperationUUID = o.UUID, Success = o.Success, HardDiskSerial = o.HardDisk.Serial, 
                                AuditDateTime = DateTime.Now, UUID = Guid.NewGuid().ToString().ToUpper(), Username = userNameTextBox.Text};


                            // Incomplete is tested first, so an operation started before 2000 or
                            // with a negative duration is incomplete even if it has errors.
                            // Otherwise any error, any dirty sector or a false Success fails it:
                            // Errors 0, DirtySectors 3, Success true gives eFailed.
                            if (o.StartTime.Year < 2000 || 0.0 > o.Duration.TotalSeconds)
                                log.AuditLogResults = GetAuditLogResultsByType(AuditResultTypes.eIncomplete);
                            else if ((0 < o.Errors || 0 < o.DirtySectors) || false == o.Success)
                                log.AuditLogResults = GetAuditLogResultsByType(AuditResultTypes.eFailed);
                            else
                                log.AuditLogResults = GetAuditLogResultsByType(AuditResultTypes.eSuccess);

                            Audits.Add(log);
                        }

                        if (0 < Audits.Count)
                        {
                            // Operations[0] is the newest operation in both branches, so this
                            // shows the latest wipe date.
                            wipeDateLabel.Content = Operations[0].StartTime.ToString(dateFormat);
                            // A single failed or incomplete disk makes the whole computer audit
                            // fail.
                            bool bSuccess = Audits.All(x => x.AuditLogResults.Id == (int)AuditResultTypes.eSuccess);
                            int nErrors = Operations.Sum(x => x.Errors);
                            // The product is named only when every operation's tool matches it: 2
                            // WipeDrive plus 1 VeriDrive gives "Mixed".
                            int wipeCount = Operations.Count(x => x.Tool.Contains("WipeDrive"));
                            int veriCount = Operations.Count(x => x.Tool.Contains("VeriDrive"));
                            int totalCount = Operations.Count();

                            string product = "Mixed";
                            if (wipeCount == totalCount)
                                product = "WipeDrive";
                            else if (veriCount == totalCount)
                                product = "VeriDrive";

                            auditDateLabel.Content = "Initial Audit";
                            // The new audits are not saved yet, so this only finds audit records
                            // from earlier lookups.
                            if (Audits.Any(x => null != FindAuditLogBySerial(x.HardDiskSerial)))
                                auditDateLabel.Content = "Previously Audited";

                            string detail = "";
                            if (false == bSuccess)
                            {
                                // Detail text priority: the total error count, then the first
                                // non-empty failure reason, then "Incomplete report information"
                                // when neither exists.
                                List<string> reasons = Operations.Where(x => false == string.IsNullOrEmpty(x.FailureReason)).Select(x => x.FailureReason).ToList();
                                if (0 < nErrors)
                                {
                                    detail = "Failed with errors: " + nErrors.ToString();
                                }
                                else if (0 < reasons.Count)
                                {
                                    detail = "Failed with reason: " + reasons[0];
                                }
                                else
                                {
                                    detail = "Incomplete report information";
                                }
                            }

                            // for a single hard disk, show the serial as it is stored in the database
                            if (AuditType == AuditTypes.HardDisk)
                                serial = Audits[0].HardDiskSerial;

                            ShowResult(bSuccess, true, product, detail, serial, DateTime.Now);
                        }
                        else
                        {
                            // Reached when disks were found but none has an operation.
                            ShowResult(false, false, "", "No operations found.", serial, DateTime.Now);
                        }
                    }
                    else
                    {
                        ShowResult(false, false, "", "No disks found.", serial, DateTime.Now);
                    }
                }
            }
            catch (Exception ex)
            {
                // Audits of a failed lookup are not saved.
                Audits.Clear();
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success and on exceptions, so the wait cursor never stays after a
                // lookup.
                this.Cursor = null;
            }

            // save out the logs
            if (0 < Audits.Count)
            {
                // Settles LogPath before any XML file is written.
                CheckLogPath();

                try
                {
                    // Each audit is written as XML and then saved; an exception stops the loop, so
                    // audits before the failing one stay written and saved while later ones are
                    // skipped.
                    foreach (var log in Audits)
                    {
                        AuditXmlLog xmlLog = new AuditXmlLog();
                        xmlLog.CreateXML(log, LogPath);
                        log.SaveAndFlush();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Prompts only when a serial is entered and LogPath is empty; declining uses the current
        /// directory, while a cancelled settings dialog leaves LogPath empty. The print button is
        /// disabled while the settings dialog is open.
        /// </summary>
        private void CheckLogPath()
        {
            if (0 < serialTextBox.Text.Length)
            {
                if (0 == LogPath.Length)
                {
                    if (MessageBoxResult.Yes == MessageBox.Show("The default log path has not been set. Would you like to set it?", "Log Path", MessageBoxButton.YesNo))
                    {
                        printButton.IsEnabled = false;
                        SettingsDialog dialog = new SettingsDialog();
                        if (true == dialog.ShowDialog())
                            LogPath = Properties.Settings.Default.LogPath;
                        printButton.IsEnabled = true;
                    }
                    else
                        LogPath = Directory.GetCurrentDirectory();
                }
            }
        }
        /// <summary>
        /// Clears the label document and fills it with one paragraph. For a hard disk that passed
        /// with serial "ABC" the line reads "     PASS AUDIT ON &lt;short date&gt;     HD S/N:
        /// ABC"; a failed lookup that found nothing reads "NO DATA" instead of "FAIL".
        /// </summary>
        void ShowResult(bool bSuccess, bool bFound, string product, string detail, string serial, DateTime time)
        {
            labelTextBox.Document.Blocks.Clear();
            string results;

            if (bSuccess)
            {
                resultLabel.Background = new SolidColorBrush(System.Windows.Media.Colors.Green);
                resultLabel.Content = product + " PASS";
                detailedResultlabel.Background = new SolidColorBrush(System.Windows.Media.Colors.Green);
                detailedResultlabel.Content = detail;
                // A pass prints black on white and a fail prints white on black, so the two are
                // told apart on a printed label.
                labelTextBox.Document.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                labelTextBox.Document.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                results = "PASS";
            }
            else
            {
                resultLabel.Background = new SolidColorBrush(System.Windows.Media.Colors.Red);
                resultLabel.Content = product + " FAIL";
                detailedResultlabel.Background = new SolidColorBrush(Colors.Red);
                detailedResultlabel.Content = detail;
                labelTextBox.Document.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
                labelTextBox.Document.Foreground = new SolidColorBrush(System.Windows.Media.Colors.White);
                results = bFound ? "FAIL" : "NO DATA";
            }

            Paragraph p1 = new Paragraph(new Run(string.Format("     {0} AUDIT ON {1}     {2} S/N: {3}",
                                    results, time.ToShortDateString(), AuditType == AuditTypes.HardDisk ? "HD" : "COMP", serial)));
            labelTextBox.Document.Blocks.Add(p1);
        }

        /// <summary>
        /// Enter with a non-empty serial runs the lookup and moves focus to the print button, so a
        /// second Enter can print.
        /// </summary>
        private void OnKeyUpSerialText(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Key.Return == e.Key)
                if (true == serialTextBox.IsFocused && 0 < serialTextBox.Text.Length)
                {
                    detailedResultlabel.Content = "Looking for latest log...";
                    LoadData(serialTextBox.Text);
                    printButton.Focus();
                }
        }


        /// <summary>
        /// Enter on the print button prints with the dialog's current settings when printing is
        /// enabled, then clears only if the button still has focus.
        /// </summary>
        private void OnKeyDownPrintButton(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Key.Return == e.Key)
            {
                if (true == printCheckBox.IsChecked)
                    printDialog.PrintDocument(((IDocumentPaginatorSource)labelTextBox.Document).DocumentPaginator, "Audit Label");
                if (true == printButton.IsFocused)
                    ClearData();
            }
        }

        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An indeterminate check box state is saved as enabled.
            Properties.Settings.Default.PrintEnabled = printCheckBox.IsChecked.HasValue ? printCheckBox.IsChecked.Value : true;
            Properties.Settings.Default.Save();
        }


        /// <summary>
        /// Loads every result row through a cacheable query and picks the one whose Id equals the
        /// enum value; First throws when no row matches, which LoadData's catch reports.
        /// </summary>
        AuditLogResults GetAuditLogResultsByType(AuditResultTypes type)
        {
            DetachedCriteria detached = DetachedCriteria.For<AuditLogResults>();
            detached.SetCacheable(true);

            // it *should* be small, so not a performance hit
            return AuditLogResults.FindAll(detached).First(x => x.Id == (int)type);
        }

        /// <summary>
        /// Returns the newest audit for an exact serial match, or null when none exists.
        /// </summary>
        AuditLog FindAuditLogBySerial(string serial)
        {
            DetachedCriteria crit = DetachedCriteria.For<AuditLog>();
            crit.Add(Restrictions.Eq("HardDiskSerial", serial));
            crit.AddOrder(Order.Desc("AuditDateTime"));

            return AuditLog.FindFirst(crit);
        }

        List<HardDisk> FindHardDisksBySerial(string serial)
        {
            DetachedCriteria crit = DetachedCriteria.For<HardDisk>();
            crit.Add(Restrictions.Like("Serial", serial, MatchMode.Anywhere));
            //set a limit on the number of rows to retrieve
            return HardDisk.SlicedFindAll(0,100,crit).ToList();
        }

        /// <summary>
        /// Returns every disk linked to the computer, with no row limit.
        /// </summary>
        List<HardDisk> FindHardDisksByComputerId(int id)
        {
            DetachedCriteria crit = DetachedCriteria.For<HardDisk>();
            crit.Add(Restrictions.Eq("Computer.Id", id));
            return HardDisk.FindAll(crit).ToList();
        }

        List<Computer> FindComputersBySerial(string serial)
        {
            DetachedCriteria crit = DetachedCriteria.For<Computer>();
            crit.Add(Restrictions.Like("ComputerSerial", serial, MatchMode.Anywhere));
            return Computer.SlicedFindAll(0,100,crit).ToList();
        }

        /// <summary>
        /// Filled by LoadData and read by later handlers; Audits holds one entry per entry in
        /// Operations until it is cleared.
        /// </summary>
        List<AuditLog> Audits { get; set; } = new List<AuditLog>();
        List<DiskOperationLog> Operations { get; set; } = new List<DiskOperationLog>();

        /// <summary>
        /// Loaded from settings in Initialize and filled in by CheckLogPath when empty.
        /// </summary>
        string LogPath { get; set; }

        AuditTypes AuditType { get; set; } = AuditTypes.Unknown;

        /// <summary>
        /// One dialog instance is reused, so a printer chosen in OnClickPrint stays in use for
        /// later prints from either handler.
        /// </summary>
        readonly PrintDialog printDialog = new PrintDialog();
        /// <summary>
        /// Starts on the system default printer; IsValid is what OnClickPrint checks before
        /// printing.
        /// </summary>
        readonly PrinterSettings printerSettings = new PrinterSettings();

    }
}
