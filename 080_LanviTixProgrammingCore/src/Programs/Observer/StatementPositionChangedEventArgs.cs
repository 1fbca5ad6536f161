/*
 * Event data for a change to a position frame owned by a position statement, extending
 * PositionChangedEventArgs with the statement itself. StatementObserver creates these for added,
 * removed and forwarded frame changes. ToString builds a diagnostic text whose content depends on
 * ChangeType. Transformations are formatted as KRL positions through the conversion extensions.
 */
using BelneVel.KrlInterpreter.MotionExecution;
using LanviTix.ProgrammingCore.Conversion;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
  public class StatementPositionChangedEventArgs : PositionChangedEventArgs
  {
    public StatementPositionChangedEventArgs(IPositionStatement statement, IPositionFrame positionFrame, PositionChangeType changeType, PropertyChangeType propertyChangeType, IProperty property, object oldValue)
      : base(positionFrame, changeType, propertyChangeType, property, oldValue)
    {
      this.Statement = statement;
    }

    public IPositionStatement Statement { get; }

    /// <summary>
    /// Added and Removed print the full position details; PropertyChanged prints the frame name and
    /// property; the two transformation cases add the old value; Invalidated prints only the change
    /// type.
    /// </summary>
    public override string ToString()
    {
      switch (this.ChangeType)
      {
        case PositionChangeType.Added:
        case PositionChangeType.Removed:
          return string.Format("ChangeType: {0}, Position: {1}", this.ChangeType, this.GetPositionInfoString());
        case PositionChangeType.PropertyChanged:
          return string.Format("ChangeType: {0}, Position: {1}, {2}", this.ChangeType, this.PositionFrame.Name, this.GetPropertyChangeInfoString());
        case PositionChangeType.TransformationInReferenceChanged:
        case PositionChangeType.TransformationInWorldChanged:
          return string.Format("ChangeType: {0}, OldValue: {1}, Position: {2}", this.ChangeType, this.GetOldValueInfoString(), this.GetPositionInfoString());
        case PositionChangeType.Invalidated:
          return string.Format("ChangeType: {0}", this.ChangeType);
        default:
          // Any other change type falls back to the frame's own ToString.
          return string.Format("ChangeType: {0}, Position: {1}", this.ChangeType, this.PositionFrame);
      }
    }

    /// <summary>
    /// Only a ValueChanged change lists old and new values; the new value is read live from
    /// Property.Value. A null Property prints an empty name.
    /// </summary>
    private string GetPropertyChangeInfoString()
    {
      if (this.PropertyChangeType == PropertyChangeType.ValueChanged)
        return string.Format("Property: {0}, PropertyChangeType: {1}, OldValue: {2}, NewValue: {3}", this.Property?.Name, this.PropertyChangeType, this.OldValue, this.Property?.Value);
      return string.Format("Property: {0}, PropertyChangeType: {1}", this.Property?.Name, this.PropertyChangeType);
    }

    private string GetPositionInfoString()
    {
      // Both transformations are converted to KRL positions and passed through Round(1) before
      // formatting.
      string worldPos = this.PositionFrame.TransformationInWorld.ToKrlPos().Round(1).ToKrlAggregate(false);
      string inReferencePos = this.PositionFrame.TransformationInReference.ToKrlPos().Round(1).ToKrlAggregate(false);
      string[] parts = new string[9];
      parts[0] = this.PositionFrame.Name;
      parts[1] = " World=";
      parts[2] = worldPos;
      parts[3] = " InReference=";
      parts[4] = inReferencePos;
      parts[5] = " Tool=";
      // The tool is taken from the frame's own Statement, not from this object's Statement
      // property; if either is null the tool part is empty.
      IPositionStatement statement = this.PositionFrame.Statement;
      string toolName = statement != null ? statement.Tool?.Name : null;
      parts[6] = toolName;
      parts[7] = " Base=";
      IRobotFrame frame = this.PositionFrame.Base;
      string baseName = frame != null ? frame.Name : null;
      parts[8] = baseName;
      // string.Concat treats null parts as empty, so a missing tool or base name leaves its label
      // with nothing after it.
      return string.Concat(parts);
    }

    private string GetOldValueInfoString()
    {
      object oldValue = this.OldValue;
      // A Matrix old value is formatted like the position strings; any other value uses its
      // ToString, and null prints as "null".
      if (oldValue is Matrix)
      {
        Matrix matrix = (Matrix) oldValue;
        return matrix.ToKrlPos().Round(1).ToKrlAggregate(false);
      }
      return this.OldValue?.ToString() ?? "null";
    }
  }
}
