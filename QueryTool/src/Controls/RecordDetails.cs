using QueryToolModels;
using System.Windows;
using System.Windows.Controls;


namespace QueryTool.Controls
{
    /// <summary>
    ///     User control with generic details that works with specified model.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public partial class RecordDetails<T> : UserControl where T : WcModel<T>
    {
        /// <summary>
        /// Registered per closed generic type, so each T gets its own SelectedItem property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register
            (
                /*Name*/  "SelectedItem", typeof( T ),
                                          typeof( RecordDetails<T> ),
                                          new FrameworkPropertyMetadata( SelectedItemChanged )
            );

        /// <summary>
        ///     CTOR
        /// </summary>
        public RecordDetails()
        {
            // Starts with no item, so a derived Load runs once with null before any selection.
            // This is a virtual call from the base constructor, so it runs before the derived
            // constructor body.
            this.Load( default( T ) );
        }

        /// <summary>
        ///     The item whose details are shown.
        /// </summary>
        public T SelectedItem
        {
            // The cast assumes only T or null is stored, which the property type enforces.
            get { return ( T ) GetValue( SelectedItemProperty ); }
            set { SetValue( SelectedItemProperty, value ); }
        }

        /// <summary>
        ///     Loads the new item whenever SelectedItem changes.
        /// </summary>
        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RecordDetails<T>)d).Load((T)e.NewValue);
        }

        /// <summary>
        ///     Implements loading of the specified data.  Defaults to doing nothing.
        /// </summary>
        /// <param name="item"></param>
        protected virtual void Load( T item ) { }
    }
}
