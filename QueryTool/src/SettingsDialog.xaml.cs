/*
 * Dialog for viewing and changing the saved log path: the box opens filled with the stored value,
 * a folder picker can replace it, and OK writes it back to the application settings.
 */
using System;
using System.Windows;
using QueryTool.Properties;
using MessageBox = System.Windows.MessageBox;

namespace QueryTool
{
    /// <summary>
    /// Interaction logic for SettingsDialog.xaml
    /// </summary>
    public partial class SettingsDialog : Window
    {
        public SettingsDialog()
        {
            InitializeComponent();
            pathTextBox.Text = QueryTool.Properties.Settings.Default.LogPath;
            Initialize();
        }

        private void Initialize()
        {
            // Selecting all the text lets the user replace the loaded path just by typing.
            pathTextBox.SelectAll();
        }


        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            SaveSettings();
            Close();
        }

        private void OnClickChoosePath(object sender, RoutedEventArgs e)
        {
            var pathChooser = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = "Select the directory that you want to use as the default."
            };

            // Cancelling the picker leaves whatever is in the box untouched.
            if (pathChooser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                pathTextBox.Text = pathChooser.SelectedPath;
        }

        private void SaveSettings()
        {
            // Any error while saving is swallowed, so the dialog still closes with a true result.
            try
            {
                QueryTool.Properties.Settings.Default.LogPath = pathTextBox.Text;
                QueryTool.Properties.Settings.Default.Save();
            }
            catch (Exception)
            {

            }

        }
    }
}
