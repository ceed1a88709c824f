/*
 * Window that displays a list of SmartInfo entries; callers fill SmartDetails, which starts as an
 * empty list rather than null.
 */
using QueryToolModels;
using System.Collections.Generic;
using System.Windows;

namespace QueryTool
{
    /// <summary>
    /// Interaction logic for SmartDetailsDialog.xaml
    /// </summary>
    public partial class SmartDetailsDialog : Window
    {
        public IList<SmartInfo> SmartDetails { get; set; } = new List<SmartInfo>();

        public SmartDetailsDialog()
        {
            InitializeComponent();
        }
    }
}
