/*
 * Shows AndroidDevice records in a WcGrid whose page control callers can refresh through
 * RefreshFilter.
 */
using QueryTool.Paging;
using System.Windows.Controls;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for AndroidDeviceGrid.xaml
    /// </summary>
    public partial class AndroidDeviceGrid : WcGrid<QueryToolModels.AndroidDevice>
    {
        public AndroidDeviceGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControlAndroidDevice.Refresh();
        }


        /// <summary>
        /// Hands the base class the grid named dataGrid in the XAML.
        /// </summary>
        protected override DataGrid DataGrid => dataGrid;
    }
}
