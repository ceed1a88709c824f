using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QueryTool.Paging;
using QueryToolModels;

namespace QueryTool.Grids
{
    /// <summary>
    /// Base of the record grids: a DataGrid of one record type, fed page by page by the grid's
    /// PagingControl from the query that QueryFilters narrows.
    /// </summary>
    public class WcGrid<T> : UserControl, IPageControlContract where T : WcModel<T>
    {
        /// <summary>
        /// The number of records that the filters let through, for the status bar.
        /// </summary>
        public static readonly DependencyProperty RecordCountProperty = DependencyProperty.Register(
            "RecordCount", typeof(int), typeof(WcGrid<T>));

        public int RecordCount
        {
            get { return (int)GetValue(RecordCountProperty); }
            set { SetValue(RecordCountProperty, value); }
        }

        /// <summary>
        /// The DataGrid of the derived grid's markup.
        /// </summary>
        protected virtual DataGrid DataGrid => null;

        public T SelectedItem => DataGrid?.SelectedItem as T;

        public List<object> SelectedItems => DataGrid?.SelectedItems.Cast<object>().ToList() ?? new List<object>();

        public int GetTotalCount()
        {
            return QueryFilters.Instance.Count<T>();
        }

        public ICollection<object> GetRecordsBy(int startingIndex, int numberOfRecords)
        {
            return QueryFilters.Instance.GetPage<T>(startingIndex, numberOfRecords);
        }

        /// <summary>
        /// Joins the pager to this grid once the markup is loaded, which happens when the window
        /// is built, also for a grid whose tab has never been shown.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            var pager = FindPager(this);
            if (pager != null)
            {
                pager.PageContract = this;
                pager.PageLoaded += (sender, args) =>
                {
                    // An array: the grid knows the record type for its columns and offers no row to add.
                    DataGrid.ItemsSource = pager.Records.Cast<T>().ToArray();
                    RecordCount = pager.TotalCount;
                };
            }
        }

        private static PagingControl FindPager(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                var pager = child as PagingControl ?? FindPager(child);
                if (pager != null)
                {
                    return pager;
                }
            }
            return null;
        }

        /// <summary>
        /// The detail pane follows the DataGrid's selection through its binding; the change stops
        /// here instead of bubbling up to the TabControl that hosts the grid.
        /// </summary>
        protected void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }
    }
}
