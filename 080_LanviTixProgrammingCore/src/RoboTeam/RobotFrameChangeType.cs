namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Describes allowed <see cref="RobotFrameChangedEventArgs"/> changes.
/// </summary>
public enum RobotFrameChangeType
{
    /// <summary>
    /// Added and Removed refer to the frame itself and PropertyChanged to its properties;
    /// TransformationChanged is raised only when its placement moves.
    /// </summary>
    Added,
    Removed,
    PropertyChanged,
    TransformationChanged,
    // Name used by the RoboTeam code (147): a frame about to be removed.
    Removing = Removed,
    Selected = 4,
}
