/*
 * Lists AndroidOperationLog records and exports the selected ones: MenuExportLog_Click hands a
 * copy of the selection and the mobile log options to a modal ExportLogs dialog.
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
    /// Interaction logic for AndroidDeviceOpLogGrid.xaml
    /// </summary>
    public partial class AndroidDeviceOpLogGrid : WcGrid<AndroidOperationLog>
    {
        public AndroidDeviceOpLogGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControlAndOp.Refresh();
        }


        protected override DataGrid DataGrid => dataGrid;

        private void MenuExportLog_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the user gets a message and no dialog opens.
            if (SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select one or more items to export.");
                return;
            }
            // Copying SelectedItems into a new list keeps the dialog's list fixed if the grid
            // selection later changes.
            var dialog = new ExportLogs
            {
                Owner = Window.GetWindow(this),
                SelectedItems = new List<object>(SelectedItems),
                LogOptions = new ObservableCollection<LogOptions>(LogOptions.GetMobileOptions())
            };
            dialog.ShowDialog();
            return;
        }
    }
}
