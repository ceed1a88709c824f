/*
 * The program runs in one of two modes. With command-line arguments it parses an import or export
 * verb, signs in to the database, runs that task and shuts down with the task's result as the exit
 * code. Without arguments it repeats sign-in until the user succeeds or cancels, and on success
 * shows the main window. Both modes go through Authenticate, which asks for connection data when
 * none is given, initializes the database layer and checks schema versions. Unhandled dispatcher
 * exceptions are shown and then end the program.
 */
using CommandLine;
using Castle.ActiveRecord;
using NHibernate.Criterion;
using QueryTool.Dialogs;
using QueryTool.Logging;
using QueryToolModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;

namespace QueryTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Lowest schema version accepted; any older database fails sign-in.
        /// </summary>
        private const int SUPPORTED_SCHEMA_VERSION = 41;
        /// <summary>
        /// Highest Elvivex schema version expected; a newer one only triggers a warning and never
        /// fails sign-in.
        /// </summary>
        private const int SUPPORTED_ELVIVEX_SCHEMA_VERSION = 4;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Sets the default WPF language for all elements to the current culture, so formatting
            // in bindings follows the user's locale rather than WPF's built-in default.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

            if (e != null && e.Args.Length > 0)
            {
                // Support command-line arguments by showing console and exit application after task is done.
                ConsoleUtils.ShowConsoleWindow();
                // Only the end of the work shuts down, not the closing of a sign-in dialog.
                ShutdownMode = ShutdownMode.OnExplicitShutdown;
                // MapResult picks the handler by the parsed verb type, and a parse failure yields
                // a finished task of 1. The continuation is scheduled on the UI context, so
                // Shutdown runs on the application thread.
                Task<int> work = Parser.Default.ParseArguments<ImportOptions, ExportOptions>(e.Args)
                    .MapResult(
                        (ImportOptions opts) => DoImport(opts),
                        (ExportOptions opts) => DoExport(opts),
                        _ => Task.FromResult(1)); // Invalid arguments, return error code.
                // The program ends when the work is done, with its result as the exit code.
                work.ContinueWith(task => { ConsoleUtils.FreeConsoleWindow(); Shutdown(task.Result); }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // The assembly version is passed to the main window as a string.
                MainWindow mainWindow = new MainWindow(Assembly.GetExecutingAssembly().GetName().Version.ToString());
                bool shouldAuth = true;
                // Only Failure sets shouldAuth back to true, so the loop retries sign-in after
                // each failure and ends after Success or Cancel.
                while (shouldAuth)
                {
                    shouldAuth = false;
                    switch (Authenticate())
                    {
                        case AuthenticationResult.Success:
                            mainWindow.Show();
                            break;
                        case AuthenticationResult.Failure:
                            shouldAuth = true;
                            // ActiveRecord and DbInitializer keep their first setup, so both are reset
                            // before the next sign-in attempt tries new connection data.
                            DbInitializer.Reset();
                            break;
                        case AuthenticationResult.Cancel:
                            // The loop still ends here because shouldAuth stays false, and the
                            // settings below are saved before the shutdown takes effect.
                            Application.Current.Shutdown();
                            break;
                    }
                }
                // Runs after the sign-in loop whatever its outcome, including Cancel.
                QueryTool.Properties.Settings.Default.Save();
            }
        }

        private async Task<int> DoImport(ImportOptions options)
        {
            try
            {
                if (Authenticate(options.GetConnectionData()) == AuthenticationResult.Success)
                {
                    // Searches only the top level of LogPath; the pattern matches plain .xml files
                    // as well as names with more text after .xml.
                    var xmlFiles = Directory.GetFiles(options.LogPath, "*.xml*");
                    var importer = new ImportLogs();
                    await importer.Import(xmlFiles, options.DecryptionPassword, options.ValidateSecurityCodes);
                    // Returns 0 only after sign-in succeeded and the import finished; a failed
                    // sign-in or any exception leads to 1.
                    return 0;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error importing: {0}", e.Message);
            }
            return 1;
        }

        private async Task<int> DoExport(ExportOptions options)
        {
            try
            {
                if (Authenticate(options.GetConnectionData()) == AuthenticationResult.Success)
                {
                    // Keeps all loaded logs in one session and never flushes, so nothing is
                    // written back during export.
                    using (new SessionScope(FlushAction.Never))
                    {
                        // Selects successful operations whose EndTime is at or after now minus
                        // ExportSeconds; for example, 3600 selects operations that ended in the
                        // last hour.
                        DiskOperationLog[] exportOperations = ActiveRecordMediator<DiskOperationLog>.FindAll(
                            new List<ICriterion>() { Restrictions.Ge("EndTime", DateTime.Now.Subtract(TimeSpan.FromSeconds(options.ExportSeconds))), Restrictions.Eq("Success", true) }.ToArray());
                        var exportOptions = options.GetLogOptions();
                        List<string> writtenList = new List<string>();

                        foreach (var log in exportOperations)
                        {
                            // In Consolidated format only the first log of each JobUUID is
                            // written, and its filename comes from that log; every other format
                            // writes each log.
                            if (exportOptions.Format != ReportFormat.Consolidated || !writtenList.Contains(log.JobUUID))
                            {
                                string filename = ExportLogs.BuildLogFilename(log, options.LogPath, options.FilenamePattern, exportOptions.Extension);
                                ExportLogs.ExportSingle(log, exportOptions, filename);
                                writtenList.Add(log.JobUUID);
                            }
                        }
                    }
                    return 0;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error exporting: {0}", e.Message);
            }
            return 1;
        }

        private enum AuthenticationResult
        {
            Success,
            Failure,
            Cancel,
        }

        /// <summary>
        /// A null dbData or an empty Host opens the sign-in dialog, and a null result from the
        /// dialog means Cancel.
        /// </summary>
        private static AuthenticationResult Authenticate(ConnectionData dbData = null)
        {
            if ((dbData == null) || (dbData.Host.Length == 0))
            {
                dbData = SignIn.GetConnectionData();
                if (dbData == null)
                {
                    // User canceled sign in dialog.
                    return AuthenticationResult.Cancel;
                }
            }

            // Initialize reports whether the connection worked; the version properties and
            // ErrorText are read afterwards.
            bool connected = DbInitializer.Initialize(
                dbData.Host, dbData.Database, dbData.Username, dbData.Password, dbData.DatabaseType, dbData.Ssl);
            if (connected)
            {
                // A version of 0 is treated as no schema at all.
                if (DbInitializer.WipeDriveDbVersion == 0)
                {
                    // Database schema was not present.
                    _ = MessageBox.Show("Database does not appear to have a valid schema. Has the database been initialized?");
                    return AuthenticationResult.Failure;
                }
                else if (DbInitializer.WipeDriveDbVersion < SUPPORTED_SCHEMA_VERSION)
                {
                    // QueryTool database schema does not have correct version.
                    _ = MessageBox.Show($"Database schema is out of date and must be updated before continuing.\n\nCurrent Version: {DbInitializer.WipeDriveDbVersion}\nExpected Version: {SUPPORTED_SCHEMA_VERSION}");
                    return AuthenticationResult.Failure;
                }
                else if (DbInitializer.ElvivexDbVersion > SUPPORTED_ELVIVEX_SCHEMA_VERSION)
                {
                    // It's possible that the Elvivex schema version may be newer than expected - this is ok.
                    _ = MessageBox.Show($"The Elvivex database schema is newer than expected so you may run into unexpected behavior. Contact support with any problems encountered.\n\nCurrent Version: {DbInitializer.ElvivexDbVersion}\nExpected Version: {SUPPORTED_ELVIVEX_SCHEMA_VERSION}");
                }
            }
            else
            {
                _ = MessageBox.Show(
                    $"Failed to connect to database:\n\n{DbInitializer.ErrorText}");
            }

            // A connected database reaches this line only when both schema checks passed, or when
            // the Elvivex check only warned.
            return connected ? AuthenticationResult.Success : AuthenticationResult.Failure;
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.ToString());
            // Marking the exception handled stops WPF's default crash handling, so the program
            // shuts down through Shutdown after showing the message.
            e.Handled = true;
            Application.Current.Shutdown();
        }
    }
}
