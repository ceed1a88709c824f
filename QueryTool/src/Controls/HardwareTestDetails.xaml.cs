/*
 * Binds the last hardware test in a computer record to this view, and disables the view when there
 * is no test to show.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QueryToolModels;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for HardwareTestDetails.xaml
    /// </summary>
    public partial class HardwareTestDetails : RecordDetails<Computer>
    {
        public HardwareTestDetails()
        {
            InitializeComponent();
        }

        protected override void Load(Computer computer)
        {
            // A null computer or test list yields a null count, and null > 0 is false.
            IsEnabled = computer?.HardwareTests?.Count > 0;

            DataContext = computer?.HardwareTests?.LastOrDefault();
        }
    }
}
