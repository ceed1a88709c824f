using System.Windows;

namespace QueryTool.Dialogs
{
    /// <summary>
    /// Asks for the name and value of one user-field filter; set both before ShowDialog to edit
    /// an existing one.
    /// </summary>
    public partial class CustomField : Window
    {
        public CustomField()
        {
            InitializeComponent();
            nameTextBox.Focus();
        }

        public string CustomFieldName
        {
            get { return nameTextBox.Text; }
            set { nameTextBox.Text = value; }
        }

        public string CustomFieldValue
        {
            get { return valueTextBox.Text; }
            set { valueTextBox.Text = value; }
        }

        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
