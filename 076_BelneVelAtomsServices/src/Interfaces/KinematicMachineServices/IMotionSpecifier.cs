using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.Interfaces.KinematicMachineServices
{
  /// <summary>
  /// A class that produces a Motion Specification
  /// Used to pass forward / inverse parameters from GUI to core code in a unified way
  /// Similar to ToolTextProvider, but specifically for kinematic servicesLib
  /// </summary>
  public interface IMotionSpecifier
  {
    /// <summary>
    /// Create a domain object of basic type IMotionDescriptor with the value properties from this instance.
    /// The objectstore is needed for this operation.
    /// Used when kinematics is changed to a new type (e.g. non redundant to 7 axis when user changes kinematic type)
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="machine">The parent machine.</param>
    /// <returns></returns>
    IMotionDescriptor CreateDomainObject(IObjectStore objectStore, IKinematicMachine machine);

    /// <summary>
    /// Gets the properties that represent the motion specfication
    /// </summary>
    /// <returns></returns>
    List<IMotionSpecifierProperty> GetProperties();

    /// <summary>
    /// Create a descriptor instance from the IMotionDescriptor domain object
    /// Used to initialize the core object with the GUI parameters
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    void InitializeFromDomainObject(IMotionDescriptor descriptor);
  }
}
