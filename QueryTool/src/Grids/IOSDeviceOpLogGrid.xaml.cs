/*
 * Shows iOS operation log entries in a paged grid and lets the user export a selection of them.
 * The DataGrid override gives the base class the markup's grid, and the export handler copies the
 * current selection into a modal export dialog along with the mobile log options.
 */
using QueryTool.Dialogs;
using QueryTool.Logging;
using QueryToolModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for IOSDeviceOpLogGrid.xaml
    /// </summary>
    public partial class IOSDeviceOpLogGrid : WcGrid<IOSOperationLog>
    {
        public IOSDeviceOpLogGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControl.Refresh();
        }


        protected override DataGrid DataGrid => dataGrid;

        private void MenuExportLog_Click(object sender, RoutedEventArgs e)
        {
            // Stops here when the selection is empty, so the dialog always receives at least one
            // item.
            if (SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select one or more items to export.");
                return;
            }
            // The selection is copied into a new list, so the dialog keeps its own snapshot of the
            // chosen entries.
            var dialog = new ExportLogs
            {
                Owner = Window.GetWindow(this),
                SelectedItems = new List<object>(SelectedItems),
                LogOptions = new ObservableCollection<LogOptions>(LogOptions.GetMobileOptions())
            };
            // ShowDialog blocks until the dialog closes.
            dialog.ShowDialog();
            return;
        }
    }
}
