namespace BelneVel.Atoms.Actions {
  using System.ComponentModel;
  using System.Drawing.Design;
  using BelneVel.Atoms.Kinematic;
  using Syritia.ObjectStore.DomainObjects;

  /// <summary>
  /// The call parameter interface
  /// </summary>
  public interface ICallParameter : IDomainObject
  {
    /// <summary>
    /// The value of the call parameter
    /// </summary>
    [Persistent]
    TargetValueType Value {
      // TargetValueType is a struct, so the getter returns a copy: changing a typed value means
      // building or editing a copy and assigning it back to Value.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the target descriptor
    /// </summary>
    [Association(1, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    IDomainProperty Target {
      get;
      set;
    }
  }
}
