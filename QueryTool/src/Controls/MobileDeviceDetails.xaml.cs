/*
 * Shows a mobile device record by making it the data context, and disables the view when the
 * record is null.
 */
using QueryToolModels;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for MobileDeviceDetails.xaml
    /// </summary>
    public partial class MobileDeviceDetails : RecordDetails<ElvivexDevice>
    {
        public MobileDeviceDetails()
        {
            InitializeComponent();
        }

        protected override void Load(ElvivexDevice device)
        {
            IsEnabled = device != null;

            DataContext = device;
        }
    }
}
