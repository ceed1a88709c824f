using QueryToolModels;
using System.Windows;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for IOSDeviceDetails.xaml
    /// </summary>
    public partial class IOSDeviceDetails : RecordDetails<IOSDevice>
    {
        //=========================================================================

        /// <summary>
        /// The constructor.
        /// </summary>
        public IOSDeviceDetails()
        {
            // InitializeComponent builds the bindings declared in the XAML, and Load feeds them
            // only through DataContext. A null record leaves every field blank and disables the
            // panel.
            InitializeComponent();
        }

        //=========================================================================

        protected override void Load(IOSDevice device)
        {
            // look for NULL data
            IsEnabled = device != null;

            // link the XAML objects to the data
            DataContext = device;
        }

        //=========================================================================
    }
}
