namespace BelneVel.Atoms {
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.DomainObjects;
	using BelneVel.Atoms.Actions;

  /// <summary>
  /// KC Node of TK environment catalogue subtree
  /// </summary>
  public interface IPropertiesNode : IDomainObject {
    /// <summary>
    /// List of access rights
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IAccessRight> AccessRights {
      get;
    }

    /// <summary>
    /// An Option's description.
    /// </summary>
    [Persistent]
    string Description {
      get;
      set;
    }

    /// <summary>
    /// Option name.
    /// </summary>
    [Persistent, Virtual, DefaultName]
    string DisplayName {
      get;
      set;
    }

    /// <summary>
    /// MetaData and Properties share the element type IPropertyDescription, so one item type serves
    /// both roles.
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IPropertyDescription> MetaData {
      get;
    }

    /// <summary>
    /// List of children nodes
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IPropertiesNode> Nodes {
      // Children of the same type make this a tree of any depth.
      get;
    }

    /// <summary>
    /// List of properties
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IPropertyDescription> Properties {
      get;
    }
  }
}
