using QueryToolModels;
using System.Windows;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for AndroidDeviceDetails.xaml
    /// </summary>
    public partial class AndroidDeviceDetails : RecordDetails<AndroidDevice>
    {
        //=========================================================================

        /// <summary>
        /// The constructor.
        /// </summary>
        public AndroidDeviceDetails()
        {
            // InitializeComponent builds the bindings declared in the XAML, and Load feeds them
            // only through DataContext. A null record leaves every field blank and disables the
            // panel.
            InitializeComponent();
        }

        //=========================================================================

        protected override void Load(AndroidDevice device)
        {
            // look for NULL data
            IsEnabled = device != null;

            // link the XAML objects to the data
            DataContext = device;
        }

        //=========================================================================
    }
}
