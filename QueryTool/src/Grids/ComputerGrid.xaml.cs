/*
 * Shows Computer records in a WcGrid; RefreshFilter forwards to the pageControlComp page control.
 */
using QueryTool.Paging;
using QueryToolModels;
using System.Windows.Controls;

namespace QueryTool.Grids
{
    /// <summary>
    /// Interaction logic for ComputerGrid.xaml
    /// </summary>
    public partial class ComputerGrid : WcGrid<Computer>
    {
        public ComputerGrid()
        {
            InitializeComponent();
        }

        public void RefreshFilter()
        {
            pageControlComp.Refresh();
        }


        /// <summary>
        /// Supplies the XAML's dataGrid as the base class's DataGrid.
        /// </summary>
        protected override DataGrid DataGrid => dataGrid;
    }
}
