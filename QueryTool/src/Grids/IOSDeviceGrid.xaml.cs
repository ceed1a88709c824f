/*
 * Shows IOSDevice records in a WcGrid, with RefreshFilter forwarding to the pageControliOSDevice
 * page control.
 */
using QueryTool.Paging;
using System.Windows.Controls;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for IOSDeviceGrid.xaml
    /// </summary>
    public partial class IOSDeviceGrid : WcGrid<QueryToolModels.IOSDevice>
    {
        public IOSDeviceGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControliOSDevice.Refresh();
        }


        /// <summary>
        /// Returns the grid declared as dataGrid in the XAML.
        /// </summary>
        protected override DataGrid DataGrid => dataGrid;
    }
}
