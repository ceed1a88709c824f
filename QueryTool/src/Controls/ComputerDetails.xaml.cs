using QueryToolModels;
using System.Windows;
using System.Windows.Controls;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for ComputerDetails.xaml
    /// </summary>
    public partial class ComputerDetails : RecordDetails<Computer>
    {
        //=========================================================================

        /// <summary>
        /// The constructor.
        /// </summary>
        public ComputerDetails()
        {
            // InitializeComponent builds the bindings declared in the XAML. The TPM tree item has
            // no binding, so Load leaves it unchanged.
            InitializeComponent();
        }

        //=========================================================================

        protected override void Load(Computer computer)
        {
            // look for NULL data
            IsEnabled = computer != null;

            // link the XAML objects to the data
            DataContext = computer;
        }

        //=========================================================================
    }
}
