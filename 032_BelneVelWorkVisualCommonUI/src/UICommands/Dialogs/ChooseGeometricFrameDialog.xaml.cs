using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Controls.OkCancelDialogBase;

namespace BelneVel.WorkVisualCommonUI.UICommands.Dialogs
{
  ///<summary>Interaction logic for ChooseGeometricFrameDialog.xaml</summary>
  public partial class ChooseGeometricFrameDialog : OkCancelDialogBase
  {
    /// <summary>Initializes a new instance of the ChooseGeometricFrameDialog class.</summary>
    /// <param name="physicalObject">The physical object.</param>
    public ChooseGeometricFrameDialog([NotNull] IPhysicalObject physicalObject)
      :base(new ChooseGeometricFrameViewModel(physicalObject))
    {
      InitializeComponent();
    }

    /// <summary>
    /// Gets the choosen geometric frame.
    /// </summary>
    [CanBeNull]
    public IGeometricFrame ChoosenGeometricFrame
    {
      // Null means the user chose to create a new frame rather than an existing one.
      get { return ((ChooseGeometricFrameViewModel) DataContext).ChoosenGeometricFrame.ExistingGeometricFrame; }
    }

    private void ChooseClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      ((ChooseGeometricFrameViewModel) DataContext).ChooseGeometricFrame();
    }
  }
}
