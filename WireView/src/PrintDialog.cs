/*
 * A small window owned by the main window that raises CancelPrintJob with true and closes when its
 * button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace com.bravarex.piwis.WireView
{
    /// <summary>
    /// Interaction logic for PrintDialog.xaml
    /// </summary>
    public partial class PrintDialog : Window
    {
        /// <summary>
        /// The empty default handler lets the event be raised without a null check.
        /// </summary>
        public event EventHandler<bool> CancelPrintJob = delegate { };

        public PrintDialog()
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CancelPrintJob(sender, true);
            this.Close();
        }
    }
}
