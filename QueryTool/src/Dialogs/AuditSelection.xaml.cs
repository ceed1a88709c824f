using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using QueryToolModels;

namespace QueryTool.Dialogs
{
    /// <summary>
    /// Lists the hard disks and computers that an audited serial matches; OK returns true with the
    /// chosen HardDisk or Computer in SelectedItem.
    /// </summary>
    public partial class AuditSelection : Window
    {
        public object SelectedItem { get; private set; }

        public AuditSelection(List<HardDisk> disks, List<Computer> computers)
        {
            InitializeComponent();
            foreach (var disk in disks)
            {
                itemList.Items.Add(new ListBoxItem() { Content = "Hard disk: " + disk, Tag = disk });
            }
            foreach (var computer in computers)
            {
                itemList.Items.Add(new ListBoxItem() { Content = $"Computer: {computer.ComputerSerial} - {computer}", Tag = computer });
            }
            itemList.SelectedIndex = 0;
        }

        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            if (itemList.SelectedItem is ListBoxItem item)
            {
                SelectedItem = item.Tag;
                DialogResult = true;
            }
        }
    }
}
