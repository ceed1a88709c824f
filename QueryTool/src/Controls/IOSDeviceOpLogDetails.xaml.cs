/*
 * Shows one iOS operation log record and offers a button that asks to view its device. Passing
 * null to Load disables the control; otherwise the log becomes DataContext for the XAML bindings.
 * A device button click is passed on as a bubbling ViewDeviceClicked routed event that any
 * ancestor element may handle.
 */
using QueryToolModels;
using System.Windows;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for IOSDeviceOpLogDetails.xaml
    /// </summary>
    public partial class IOSDeviceOpLogDetails : RecordDetails<IOSOperationLog>
    {
        //=========================================================================

        public static readonly RoutedEvent ViewDeviceClickedEvent = EventManager.RegisterRoutedEvent("ViewDeviceClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IOSDeviceOpLogDetails));
        /// <summary>
        /// Lets XAML or code subscribe with normal event syntax, while handlers are stored through
        /// the routed event system.
        /// </summary>
        public event RoutedEventHandler ViewDeviceClicked
        {
            add { AddHandler(ViewDeviceClickedEvent, value); }
            remove { RemoveHandler(ViewDeviceClickedEvent, value); }
        }

        //=========================================================================

        /// <summary>
        /// The constructor.
        /// </summary>
        public IOSDeviceOpLogDetails()
        {
            // Builds the XAML tree and hooks up the device button's click handler.
            InitializeComponent();
        }

        //=========================================================================

        protected override void Load(IOSOperationLog log)
        {
            // look for NULL data
            IsEnabled = log != null;

            // link the XAML objects to the data
            DataContext = log;
        }

        //=========================================================================

        private void Device_Button_Click(object sender, RoutedEventArgs e)
        {
            // No log is attached to the event, so a handler must read it from the raising
            // control's DataContext.
            RaiseEvent(new RoutedEventArgs(ViewDeviceClickedEvent));
        }

        //=========================================================================
    }
}
