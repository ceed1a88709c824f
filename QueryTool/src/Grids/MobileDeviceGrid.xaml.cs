/*
 * Shows ElvivexDevice records in a WcGrid; callers refresh its pageControlMobileDevice page
 * control through RefreshFilter.
 */
using QueryTool.Paging;
using QueryToolModels;
using System.Windows.Controls;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for MobileDeviceGrid.xaml
    /// </summary>
    public partial class MobileDeviceGrid : WcGrid<ElvivexDevice>
    {
        public MobileDeviceGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControlMobileDevice.Refresh();
        }


        /// <summary>
        /// Exposes the XAML-declared dataGrid to the WcGrid base through this override.
        /// </summary>
        protected override DataGrid DataGrid => dataGrid;
    }
}
