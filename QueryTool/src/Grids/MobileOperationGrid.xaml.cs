/*
 * Code-behind for a grid of ElvivexVolumeOperation rows. It hands the base WcGrid the
 * XAML-declared dataGrid, and RefreshFilter lets callers call Refresh on pgMobileOperation.
 */
using System.Windows;
using System.Windows.Controls;
using Castle.ActiveRecord;
using QueryToolModels;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for MobileOperationGrid.xaml
    /// </summary>
    public partial class MobileOperationGrid : WcGrid<ElvivexVolumeOperation>
    {
        protected override System.Windows.Controls.DataGrid DataGrid
        {
            get { return dataGrid; }
        }

        public MobileOperationGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pgMobileOperation.Refresh();
        }
    }
}
