/*
 * Shows a volume operation record as the data context and turns a click on its device into a
 * bubbling routed event, ViewDeviceClicked, that ancestor elements can handle.
 */
using System.Windows;
using System.Windows.Controls;
using QueryToolModels;
using static QueryToolModels.ElvivexVolumeOperation;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for MobileOperationDetails.xaml
    /// </summary>
    public partial class MobileOperationDetails : RecordDetails<ElvivexVolumeOperation>
    {
        /// <summary>
        /// Registered once for the type; Bubble routing sends the event from this control up
        /// through its ancestors in the element tree.
        /// </summary>
        public static readonly RoutedEvent ViewDeviceClickedEvent = EventManager.RegisterRoutedEvent("ViewDeviceClicked",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof(RoutedEventHandler),
                                                                                        typeof(MobileOperationDetails));

        public event RoutedEventHandler ViewDeviceClicked
        {
            add => AddHandler(ViewDeviceClickedEvent, value);

            remove => RemoveHandler(ViewDeviceClickedEvent, value);
        }

        public MobileOperationDetails()
        {
            InitializeComponent();
        }

        protected override void Load(ElvivexVolumeOperation log)
        {
            // A null record leaves the view disabled.
            IsEnabled = log != null;

            DataContext = log;
        }

        /// <summary>
        /// The raised event carries no data beyond its source, which is this control.
        /// </summary>
        private void OnClickDevice(object sender, System.Windows.RoutedEventArgs e)
        {
            RaiseEvent(new System.Windows.RoutedEventArgs(ViewDeviceClickedEvent));
        }
    }
}
