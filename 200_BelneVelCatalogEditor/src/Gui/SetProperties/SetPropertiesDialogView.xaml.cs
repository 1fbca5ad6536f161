namespace BelneVel.CatalogEditor.Gui.SetProperties
{
  using System.Windows;

  using BelneVel.Controls.DialogBase;

  public partial class SetPropertiesDialogView : DialogBase
  {
    #region Construction/ Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="SetPropertiesDialogView"/> class.
    /// </summary>
    /// <param name="viewModel">
    /// The view model.
    /// </param>
    public SetPropertiesDialogView(SetPropertiesDialogViewModel viewModel)
    {
      InitializeComponent();
      DataContext = viewModel;
    }
    #endregion

    /// <summary>
    /// Handles the click event of the Ok button.
    /// </summary>
    /// <param name="sender">
    /// The sender of the event.
    /// </param>
    /// <param name="args">
    /// The arguments associated to the event.
    /// </param>
    private void OnOkClick(object sender, RoutedEventArgs args)
    {
      // Setting DialogResult closes a modal dialog, so the caller sees true; the following Close
      // is for the case where the dialog is not modal.
      DialogResult = true;
      Close();
    }
  }
}
