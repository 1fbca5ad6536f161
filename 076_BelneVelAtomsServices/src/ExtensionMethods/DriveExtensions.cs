using BelneVel.Atoms.KinematicMachine;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>
  /// Extension methods for <see cref="IDrive"/>.
  /// </summary>
  public static class DriveExtensions
  {
    /// <summary>
    /// Gets the machine of the drive.
    /// Drives can be nested within each other.
    /// This method makes sure that the API user won't have to think about that.
    /// Kinematic drives are child elements of the kinematic nodes.
    /// It is possible to have more than one drive on one kinematic axis.
    /// In this case you might want to have the controlled kinematic to be the inner most drive.
    /// </summary>
    public static IKinematicMachine GetMachine(this IDrive drive)
    {
      if (drive == null)
      {
        return null;
      }
      // A drive with no kinematic node is nested in another drive, so the search climbs through
      // parents until one has a node. A parent that is not an IDrive becomes null and ends the
      // search with null.
      if (drive.KinematicNode == null)
      {
        return (drive.Parent as IDrive).GetMachine();
      }

      return drive.KinematicNode.KinematicMachine;
    }

    /// <summary>
    /// Gets the kinematic node of the drive.
    /// Drives can be nested within each other.
    /// This method makes sure that the API user won't have to think about that.
    /// Kinematic drives are child elements of the kinematic nodes.
    /// It is possible to have more than one drive on one kinematic axis.
    /// In this case you might want to have the node from the controlled kinematic to be the inner most drive.
    /// </summary>
    public static IKinematicNode GetNode(this IDrive drive)
    {
      if (drive == null)
      {
        return null;
      }
      // Same upward search as GetMachine: the nearest drive with a node supplies it, and a
      // non-drive parent ends the search with null.
      return drive.KinematicNode ?? (drive.Parent as IDrive).GetNode();
    }
  }
}
