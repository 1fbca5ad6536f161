namespace BelneVel.Atoms.Actions {
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;

  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.Device;

  /// <summary>
  /// Meta-model for command nodes.
  /// </summary>
  public interface IExecuteCommandStatement : IStatement {
    /// <summary>
    /// List of parameters for subroutine
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<ICallParameter> Parameters {
      // Each entry supplies a TargetValueType for one IDomainProperty target.
      get;
    }

    /// <summary>
    /// Gets or sets a command description for this statement execution
    /// </summary>
    [Association(1, 1)]
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    ICommandSubroutineDescription Command {
      // This is the subroutine whose Parameters describe what this list supplies.
      get;
      set;
    }

    /// <summary>
    /// Corresponding device instance
    /// <remarks>
    /// If it is an activeSampleDevice should be ignored.
    /// </remarks>
    /// </summary>
    [Association(1, 1)]
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    IActiveDevice TargetDevice {
      // Refers to a device by association only.
      get;
      set;
    }
  }
}
