namespace UX.LanviTix.ProcessLayer.Common.General.ViewModels
{
  using System.ComponentModel;
  using System.ComponentModel.Composition;
  using System.Windows.Input;

  using global::LanviTix.Utils.Utilities;

  using TelveVo.Create3D;
  using TelveVo.UX.Shared;

  using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EditorsAndOptimizers;

  /// <summary>A positioner section extension.</summary>
  public class PositionerSectionExtension : INotifyPropertyChanged
  {
    /// <summary>The positioner position.</summary>
    private readonly PositionerPosition _positionerPosition;

    /// <summary>Initializes a new instance of the <see cref="PositionerSectionExtension"/> class.</summary>
    [ImportingConstructor]
    public PositionerSectionExtension()
    {
      // One instance is shared by all six commands.
      _positionerPosition = new PositionerPosition();

      // Each command shows the wait cursor while applying joints to ActiveObject and restores the
      // previous cursor in finally, even when the apply throws.
      WorkpiecePositionerFixed = new DelegateCommand(
        obj => 
        {
          var cur = Mouse.OverrideCursor;
          Mouse.OverrideCursor = Cursors.Wait;
          try
          {
            _positionerPosition.ApplyCurrentWorkpiecePositionerJointsToStatement(ActiveObject);
          }
          finally
          {
            Mouse.OverrideCursor = cur;
          }
        });

      WorkpiecePositionerDownhandPosition = new DelegateCommand(
        obj =>
        {
          var cur = Mouse.OverrideCursor;
          Mouse.OverrideCursor = Cursors.Wait;
          try
          {
            _positionerPosition.ApplyDownhandPositionWorkpiecePositionerJointsToStatement(ActiveObject);
          }
          finally
          {
            Mouse.OverrideCursor = cur;
          }
        });

      WorkpiecePositionerLeftSideDown = new DelegateCommand(
        obj =>
        {
          var cur = Mouse.OverrideCursor;
          Mouse.OverrideCursor = Cursors.Wait;
          try
          {
            _positionerPosition.ApplyLeftSideDownWorkpiecePositionerJointsToStatement(ActiveObject);
          }
          finally
          {
            // The cursor is set to Wait and then at once to the saved value, so the saved cursor
            // is what remains.
            Mouse.OverrideCursor = Cursors.Wait;
            Mouse.OverrideCursor = cur;
          }
        });

      WorkpiecePositionerRightSideDown = new DelegateCommand(
        obj =>
        {
          var cur = Mouse.OverrideCursor;
          Mouse.OverrideCursor = Cursors.Wait;
          try
          {
            _positionerPosition.ApplyRightSideDownWorkpiecePositionerJointsToStatement(ActiveObject);
          }
          finally
          {
            Mouse.OverrideCursor = cur;
          }
        });

      WorkpiecePositionerToolDown = new DelegateCommand(
        obj =>
        {
          var cur = Mouse.OverrideCursor;
          Mouse.OverrideCursor = Cursors.Wait;
          try
          {
            _positionerPosition.ApplyToolDownWorkpiecePositionerJointsToStatement(ActiveObject);
          }
          finally
          {
            Mouse.OverrideCursor = cur;
          }
        });

      // Uses the robot positioner joints, not the workpiece positioner joints.
      RobotPositionerFixed = new DelegateCommand(
        obj =>
        {
          var cur = Mouse.OverrideCursor;
          Mouse.OverrideCursor = Cursors.Wait;
          try
          {
            _positionerPosition.ApplyCurrentRobotPositionerJointsToStatement(ActiveObject);
          }
          finally
          {
            Mouse.OverrideCursor = cur;
          }
        });
    }

    /// <summary>Event queue for all listeners interested in PropertyChanged events.</summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Gets or sets the active object.</summary>
    /// <value>The active object.</value>
    public IStatement ActiveObject { get; set; }

    /// <summary>Gets URI of the down hand position image.</summary>
    /// <value>The down hand position image URI.</value>
    public string DownHandPositionImagePath => PathHelper.GetIconPathAbsolute(this.GetType(), "Positioner/DownhandPosition.svg");

    /// <summary>Gets URI of the left side down image.</summary>
    /// <value>The left side down image URI.</value>
    public string LeftSideDownImagePath => PathHelper.GetIconPathAbsolute(this.GetType(), "Positioner/LeftSideDown.svg");

    /// <summary>Gets URI of the right side down image.</summary>
    /// <value>The right side down image URI.</value>
    public string RightSideDownImagePath => PathHelper.GetIconPathAbsolute(this.GetType(), "Positioner/RightSideDown.svg");

    /// <summary>Gets the first command.</summary>
    /// <value>The first command.</value>
    public ICommand RobotPositionerFixed { get; private set; }

    /// <summary>Gets URI of the down image.</summary>
    /// <value>The down image URI.</value>
    public string ToolDownImagePath => PathHelper.GetIconPathAbsolute(this.GetType(), "Positioner/ToolDown.svg");

    /// <summary>Gets URI of the touch up image.</summary>
    /// <value>The touch up image URI.</value>
    public string TouchUpImagePath => PathHelper.GetIconPathAbsolute(this.GetType(), "Positioner/TouchUp.svg");

    /// <summary>Gets the second command.</summary>
    /// <value>The second command.</value>
    public ICommand WorkpiecePositionerDownhandPosition { get; private set; }

    /// <summary>Gets the third command.</summary>
    /// <value>The third command.</value>
    public ICommand WorkpiecePositionerFixed { get; private set; }

    /// <summary>Gets the left side down position.</summary>
    /// <value>The work piece positioner left side down.</value>
    public ICommand WorkpiecePositionerLeftSideDown { get; private set; }

    /// <summary>Gets the command.</summary>
    /// <value>The work piece positioner right side down.</value>
    public ICommand WorkpiecePositionerRightSideDown { get; private set; }

    /// <summary>Gets the work piece positioner tool down.</summary>
    /// <value>The work piece positioner tool down.</value>
    public ICommand WorkpiecePositionerToolDown { get; private set; }
  }
}
