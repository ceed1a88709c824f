using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace QueryTool.Paging
{
    /// <summary>
    /// First, previous, next and last page of the records that PageContract gives, with "page x
    /// of y" and the record count. The first page is loaded when the pager is first shown, and
    /// again by Refresh after a filter change.
    /// </summary>
    public partial class PagingControl : UserControl
    {
        public const int PAGE_SIZE = 100;

        private int page = 1;
        private bool loaded;

        public IPageControlContract PageContract { get; set; }

        public int TotalCount { get; private set; }

        /// <summary>
        /// The records of the current page.
        /// </summary>
        public ICollection<object> Records { get; private set; } = new List<object>();

        /// <summary>
        /// Raised after a page has been loaded into Records.
        /// </summary>
        public event EventHandler PageLoaded;

        public PagingControl()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                if (!loaded)
                {
                    Refresh();
                }
            };
        }

        private int PageCount => Math.Max(1, (TotalCount + PAGE_SIZE - 1) / PAGE_SIZE);

        /// <summary>
        /// Counts the records again and loads the first page.
        /// </summary>
        public void Refresh()
        {
            if (PageContract != null)
            {
                TotalCount = PageContract.GetTotalCount();
                LoadPage(1);
            }
        }

        private void LoadPage(int newPage)
        {
            if (PageContract == null)
            {
                return;
            }
            loaded = true;
            page = Math.Min(Math.Max(newPage, 1), PageCount);
            Records = PageContract.GetRecordsBy((page - 1) * PAGE_SIZE, PAGE_SIZE);
            pageText.Text = $"Page {page} of {PageCount}";
            countText.Text = $"{TotalCount} records";
            PageLoaded?.Invoke(this, EventArgs.Empty);
        }

        private void OnClickFirst(object sender, RoutedEventArgs e) => LoadPage(1);

        private void OnClickPrevious(object sender, RoutedEventArgs e) => LoadPage(page - 1);

        private void OnClickNext(object sender, RoutedEventArgs e) => LoadPage(page + 1);

        private void OnClickLast(object sender, RoutedEventArgs e) => LoadPage(PageCount);
    }
}
