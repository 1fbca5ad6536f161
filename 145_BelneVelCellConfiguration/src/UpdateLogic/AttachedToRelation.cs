using BelneVel.Atoms.Kinematic;

namespace BelneVel.CellConfiguration.UpdateLogic
{
  /// <summary>
  /// Stores AttachedTo relation information.
  /// </summary>
  public class AttachedToRelation
  {
    /// <summary>
    /// The offset of the AttachedTo relation.
    /// </summary>
    public Frame Offset { get; set; }

    /// <summary>
    /// The source path of the AttachedTo relation.
    /// </summary>
    public string ParentFramePath { get; set; }

    /// <summary>
    /// The target path of the AttachedTo relation.
    /// </summary>
    public string SlavePath { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public AttachedToRelation()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AttachedToRelation"/> class.
    /// </summary>
    /// <param name="slavePath">The slave path.</param>
    /// <param name="parentFramePath">The parrent frame path.</param>
    /// <param name="offset">The offset.</param>
    public AttachedToRelation(string slavePath, string parentFramePath, Frame offset)
    {
      // Values are stored as given, with no null or format checks on either path.
      SlavePath = slavePath;
      ParentFramePath = parentFramePath;
      Offset = offset;
    }

    /// <summary>
    /// Returns string which represents the current object.
    /// </summary>
    public override string ToString()
    {
      // Used for diagnostics; null paths format as empty text, and Offset is shown with its own
      // ToString.
      return string.Format("SlavePath: {0}, ParentFramePath: {1}, Offset: {2}",
                           SlavePath, ParentFramePath, Offset);
    }
  }
}
