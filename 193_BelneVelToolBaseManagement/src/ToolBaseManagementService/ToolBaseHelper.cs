/*
 * Resolves frame and TCP references to the physical objects, geometric frames and TCPs they point
 * at. It reuses a matching existing item and otherwise creates one through commands taken from an
 * ICommandProvider. Names for new items come from a reference name of the form "object.frame": the
 * part before the dot names the physical object and the part after it names the frame or TCP. When
 * the name does not split that way, a numbered default name unique within the owning cell is used.
 * The "IsUndefinedObject" flag on a reference's properties root can be read and removed, and a
 * version check tells whether extended load data applies.
 */
namespace BelneVel.ToolBaseManagement.ToolBaseManagementService
{
  using System.Collections.Generic;
  using System.Linq;

  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.AtomsServices.ExtensionMethods;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.CoreUtil.Misc;
  using BelneVel.ToolBaseManagement.Properties;

  using IFrameReference = BelneVel.Atoms.PhysicalObject.IFrameReference;

  internal static class ToolBaseHelper
  {
    public static void AttachToFlange(this IPhysicalObject physicalObject, IKinematicMachine owningMachine)
    {
      // Takes the first frame reference of the first geometric state of the machine's default end
      // node; if that state has no frame references, the object's parent frame becomes null. Both
      // objects need at least one geometric state.
      var reference = owningMachine.GetDefaultEndnode().GeometricStates[0].FrameReferences.FirstOrDefault();

      physicalObject.GeometricStates[0].ParentFrame = reference;
    }

    /// <summary>
    /// Uses the object part of "object.frame" when the name splits cleanly. Otherwise it falls back
    /// to the reference name only when no cell is given, and to a default name unique among the
    /// cell's physical objects when one is.
    /// </summary>
    public static string GetBestNameForNewCreatedPhysicalObject(string referenceName, ICell cell)
    {
      string physicalObjectName, frameName;
      if (TrySplitObjectFrameCombination(referenceName, out physicalObjectName, out frameName))
      {
        return physicalObjectName;
      }

      if (cell == null)
      {
        return referenceName;
      }

      return GetDefaultPhysicalObjectName(cell.PhysicalObjects);
    }

    /// <summary>
    /// For "Gripper.TCP1" this returns "TCP1"; a name that does not split into exactly two
    /// non-empty parts comes back unchanged.
    /// </summary>
    public static string GetBestNameForNewCreatedFrameOrTcp(string referenceName)
    {
      string physicalObjectName, frameName;
      if (TrySplitObjectFrameCombination(referenceName, out physicalObjectName, out frameName))
      {
        return frameName;
      }

      return referenceName;
    }

    public static ICell GetCell(this IDomainObject reference)
    {
      // Starts at the parent, so the reference itself is never returned even if it is a cell;
      // returns null when no ancestor is a cell.
      for (var parent = reference.Parent; parent != null; parent = parent.Parent)
      {
        var cell = parent as ICell;
        if (cell != null)
        {
          return cell;
        }
      }

      return null;
    }

    public static string GetDefaultPhysicalObjectName(this IEnumerable<IPhysicalObject> existingPhysicalObjects)
    {
      // Collects the existing display names into a set so that each candidate check is a hash
      // lookup.
      var existingNames = new HashSet<string>(existingPhysicalObjects.Select(p => p.DisplayName));
      var counter = 1;
      var objectName = Resources.Object;
      // Tries the bare resource name first, then appends 2, 3 and so on; with the bare name and
      // "<name> 2" taken, the loop stops at "<name> 3".
      while (existingNames.Contains(objectName))
      {
        counter++;
        objectName = string.Format("{0} {1}", Resources.Object, counter);
      }

      return objectName;
    }

    public static IPhysicalObject GetPhysicalObject(this IFrameTcpBaseReference reference)
    {
      IPhysicalObject physicalObject = null;
      // Frame references go through their geometric frame and TCP references through their TCP;
      // any other reference kind, or a missing frame or TCP, yields null.
      var frameReference = reference as IFrameReference;
      if (frameReference != null)
      {
        if (frameReference.GeometricFrame != null)
        {
          physicalObject = frameReference.GeometricFrame.PhysicalObject;
        }
      }
      else
      {
        var tcpReference = reference as ITcpReference;
        if (tcpReference != null && tcpReference.Tcp != null)
        {
          physicalObject = tcpReference.Tcp.PhysicalObject;
        }
      }

      return physicalObject;
    }

    public static bool IsUndefinedObject(this IFrameTcpBaseReference reference)
    {
      // A missing property reads as false.
      return reference.PropertiesRoot.GetValue("IsUndefinedObject", false);
    }

    public static void RemoveUndefinedObjectFlag(this IFrameTcpBaseReference reference)
    {
      var property = reference.PropertiesRoot.GetProperty("IsUndefinedObject");
      if (property != null)
      {
        property.Remove();
      }
    }

    public static IPhysicalObject GetOrCreatePhysicalObject(this IFrameTcpBaseReference reference, ICommandProvider commandProvider)
    {
      // An existing object is returned as is; only a reference with no resolvable object leads to
      // a new object added to the cell.
      var existingPhysicalObject = GetPhysicalObject(reference);
      if (existingPhysicalObject != null)
      {
        return existingPhysicalObject;
      }

      var newName = GetBestNameForNewCreatedPhysicalObject(reference.DisplayName, GetCell(reference));
      var newPhysicalObject = commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>().Execute(newName);
      return newPhysicalObject;
    }

    public static IGeometricFrame GetOrCreateGeometricFrame(
      this IPhysicalObject physicalObject,
      ICommandProvider commandProvider,
      string newName,
      Frame frameData)
    {
      // An existing frame is reused when its offset equals the requested frame data, whatever its
      // name.
      var existingFrame = physicalObject.GeometricFrames.FirstOrDefault(g => g.Offset == frameData);
      if (existingFrame != null)
      {
        return existingFrame;
      }

      // Strips a leading "object." prefix so the new frame is named relative to its own physical
      // object.
      newName = RemovePhysicalObjectName(physicalObject, newName);
      var newFrame = commandProvider.GetCommand<IAddGeometricFrameCommand>().Execute(physicalObject, newName, frameData, true);
      return newFrame;
    }

    public static IGeometricTcp GetOrCreateGeometricTcp(
      this IPhysicalObject physicalObject,
      ICommandProvider commandProvider,
      string newName,
      Frame frameData,
      LoadData loadData)
    {
      // A TCP is reused only when both its offset and its default load data match.
      var existingFrame = physicalObject.ToolsTcp.FirstOrDefault(g => g.Offset == frameData && g.DefaultLoadData == loadData);
      if (existingFrame != null)
      {
        return existingFrame;
      }

      newName = RemovePhysicalObjectName(physicalObject, newName);
      var newFrame = commandProvider.GetCommand<IAddTcpCommand>().Execute(physicalObject, newName, frameData, loadData);
      return newFrame;
    }
    
    public static bool IsExtendedLoadDataSupported(System.Version version)
    {
      var parser = new VersionRangeParser();

      // Two ranges are tested: 8.6.7 up to the end of 8.6, and 8.7.1 up to the end of 8.7. So
      // 8.6.6, 8.7.0 and any 8.8 version are rejected.
      return parser.IsInRange(version, new System.Version(8, 6, 7), new System.Version(8, 6, int.MaxValue), true, true) ||
             parser.IsInRange(version, new System.Version(8, 7, 1), new System.Version(8, 7, int.MaxValue), true, true);
    }

    private static string RemovePhysicalObjectName(IPhysicalObject physicalObject, string newName)
    {
      var phyNameWithDot = physicalObject.DisplayName + ".";

      // Removes the prefix once and only at the start: "Gripper.Base" on object "Gripper" becomes
      // "Base", and other names stay unchanged.
      if (newName.StartsWith(phyNameWithDot))
      {
        newName = newName.Substring(phyNameWithDot.Length);
      }

      return newName;
    }

    private static bool TrySplitObjectFrameCombination(string name, out string physicalObjectName, out string frameName)
    {
      physicalObjectName = null;
      frameName = null;
      if (string.IsNullOrEmpty(name))
      {
        return false;
      }

      // Empty segments are dropped, so "A..B" still splits into two parts, while "A.B.C" and ".A"
      // do not and return false.
      var parts = name.Split(new[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length != 2)
      {
        return false;
      }

      physicalObjectName = parts[0];
      frameName = parts[1];
      return true;
    }
  }
}
