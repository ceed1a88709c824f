/*
 * Lists DiskOperationLog records and exports the selected ones: MenuExportLog_Click passes a copy
 * of the selection and the wipe-drive log options to a modal ExportLogs dialog.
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
    /// Interaction logic for DiskOperationLogGrid.xaml
    /// </summary>
    public partial class DiskOperationLogGrid : WcGrid<DiskOperationLog>
    {
        public DiskOperationLogGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControlDiskOp.Refresh();
        }


        protected override DataGrid DataGrid => dataGrid;

        private void MenuExportLog_Click(object sender, RoutedEventArgs e)
        {
            // An empty selection ends the handler after a message, so ExportLogs is never shown
            // without items.
            if (SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select one or more items to export.");
                return;
            }
            // Owner ties the dialog to this grid's window, and the new List freezes the selection
            // at click time.
            var dialog = new ExportLogs
            {
                Owner = Window.GetWindow(this),
                SelectedItems = new List<object>(SelectedItems),
                LogOptions = new ObservableCollection<LogOptions>(LogOptions.GetWipeDriveOptions())
            };
            dialog.ShowDialog();
            return;
        }
    }
}
