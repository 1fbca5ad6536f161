using System.Windows;

namespace BelneVel.WorkVisualUpdaterComponent
{
   /// <summary>
   /// The update dialog: the versions found and the choice of the one to install.
   /// </summary>
   public partial class UpdatePrepareControl : IDialog
   {
      public UpdatePrepareControl()
      {
         InitializeComponent();
      }

      /// <summary>The version the user chose to install, null when the dialog was cancelled.</summary>
      public UpdateInfoViewModel ChosenVersion { get; private set; }

      public void Close() => Dispatcher.Invoke(() => Window.GetWindow(this)?.Close());

      private void OnInstall(object sender, RoutedEventArgs e)
      {
         ChosenVersion = versions.SelectedItem as UpdateInfoViewModel ?? (DataContext as UpdatePrepareViewModel)?.BestVersion;
         if (ChosenVersion != null) Close();
      }

      private void OnCancel(object sender, RoutedEventArgs e) => Close();
   }
}
