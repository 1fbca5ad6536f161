namespace BelneVel.CatalogEditor.Gui.SetProperties
{
  using System.Windows;

  using BelneVel.Controls.DialogBase;

  /// <summary>
  /// Dialog asking for the KRC5 specific drive values (ramp stop time with brake, SWB torque factor)
  /// written into the selected drives.
  /// </summary>
  public partial class SetKrc5SpecificPropertiesDialogView : DialogBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SetKrc5SpecificPropertiesDialogView"/> class.
    /// </summary>
    /// <param name="viewModel">The view model holding the two values as text.</param>
    public SetKrc5SpecificPropertiesDialogView(SetKrc5SpecificPropertiesDialogViewModel viewModel)
    {
      InitializeComponent();
      DataContext = viewModel;
    }

    /// <summary>
    /// OK closes the dialog with a true result; Cancel (IsCancel) closes it with false.
    /// </summary>
    private void OnOkClick(object sender, RoutedEventArgs args)
    {
      DialogResult = true;
      Close();
    }
  }
}
