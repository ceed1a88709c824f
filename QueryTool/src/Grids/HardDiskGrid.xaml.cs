using QueryToolModels;
using System.Windows.Controls;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for HardDiskGrid.xaml
    /// </summary>
    public partial class HardDiskGrid : WcGrid<HardDisk>
    {
        public HardDiskGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reloads the hard disks from the first page through the pager, so a changed filter
        /// takes effect.
        /// </summary>
        public void RefreshFilter()
        {
            pageControlHardDisk.Refresh();
        }

        protected override DataGrid DataGrid => dataGrid;
    }
}
