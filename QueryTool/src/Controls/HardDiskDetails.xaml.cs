using QueryToolModels;
using System.Windows;
using System.Windows.Controls;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for HardDiskDetails.xaml
    /// </summary>
    public partial class HardDiskDetails : RecordDetails<HardDisk>
    {
        /// <summary>
        /// Bubbles up the element tree, so a parent window can handle it without a reference to
        /// this control.
        /// </summary>
        public static readonly RoutedEvent ViewComputerClickedEvent = EventManager.RegisterRoutedEvent
            ( 
                "ViewComputerClicked", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( HardDiskDetails )
            );

        /// <summary>
        ///     CTOR
        /// </summary>
        public HardDiskDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Performs details info load.
        /// </summary>
        /// <param name="disk"></param>
        protected override void Load( HardDisk disk )
        {
            // A null disk disables the whole panel, including the View Computer button, so no
            // event fires without a disk.
            IsEnabled = disk != null;

            // All TitledTextBlock bindings resolve against this; null leaves them empty.
            this.DataContext = disk;
        }

        /// <summary>
        ///     Fires when user clicks on the view computer button.
        /// </summary>
        public event RoutedEventHandler ViewComputerClicked
        {
            add    { AddHandler( ViewComputerClickedEvent, value ); }
            remove { RemoveHandler( ViewComputerClickedEvent, value ); }
        }

        private void Button_Click( object sender, RoutedEventArgs e )
        {
            // Carries no disk; handlers read SelectedItem from the sender to know which computer
            // to open.
            RaiseEvent( new RoutedEventArgs( ViewComputerClickedEvent ) );
        }
    }
}
