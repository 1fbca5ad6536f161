/*
 * Dialog that shows whatever object is put into Information through data binding. Its two buttons
 * close it with a true or false result. The copy button passes that same object to
 * ECopyToClippboard subscribers; the dialog does no copying itself.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Controls.DialogBase;

namespace BelneVel.Controls.FileInfo
{
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public partial class FileInfoDialog : DialogBase.DialogBase
    {
        public FileInfoDialog()
        {
            InitializeComponent();
            AutomationId = "FileInformationDialog";
            UiAutomationLegacyMode = false;
        }

        public event Action<object> ECopyToClippboard;

        public object Information
        {
            // Information is another name for DataContext, so setting it rebinds everything in the
            // dialog's XAML.
            get { return DataContext; }
            set { DataContext = value; }
        }

        void OkYesButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        void NoCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

       
        private void ButtonCopyClipboard_OnClick(object sender, RoutedEventArgs e)
        {
            if (ECopyToClippboard != null)
            {
                ECopyToClippboard(Information);
            }
        }
    }
}
