namespace BelneVel.Atoms {
  using Syritia.ObjectStore.DomainObjects;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;

  /// <summary>
  /// Property description model.
  /// </summary>
  public interface IPropertyDescription : IDomainObject, INotifyPropertyChanged {

    /// <summary>
    /// Property access rights
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    new IDomainObjectList<IAccessRight> AccessRights {
      // The new modifier hides the AccessRights member of IDomainObject.
      get;
    }

    /// <summary>
    /// Description of the porperty.
    /// </summary>
    [Persistent]
    string Description {
      get;
      set;
    }

    /// <summary>
    /// List of metadata for this property
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IPropertyDescription> MetaData {
      // Metadata entries are themselves property descriptions and can nest further.
      get;
    }

    /// <summary>
    /// A refernce unit of a property
    /// </summary>
    [Persistent]
    string Unit {
      get;
      set;
    }

    /// <summary>
    /// A value of this property
    /// </summary>
    [Persistent]
    object Value {
      // Typed as object; the unit is kept separately in Unit, not inside the value.
      get;
      set;
    }
  }
}
