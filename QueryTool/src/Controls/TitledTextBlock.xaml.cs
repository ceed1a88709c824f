/*
 * A user control that shows a labelled value: Title and Text are string dependency properties that
 * the control's markup and its users can bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace QueryTool.Controls
{
    /// <summary>
    /// One row of a detail pane: a title and its value.
    /// </summary>
    public partial class TitledTextBlock : UserControl
    {
        /// <summary>
        /// Registered without metadata, so both read as null until set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(TitledTextBlock));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TitledTextBlock));

        public TitledTextBlock()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
