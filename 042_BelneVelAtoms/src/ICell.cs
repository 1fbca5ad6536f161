namespace BelneVel.Atoms
{
	using System.Collections.Generic;
	using System.Drawing.Design;

	using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.Product;
  using BelneVel.Atoms.Actions;

	using System.ComponentModel;


  /// <summary>
  /// KC as a cell of Industrial Robots system
  /// </summary>
  public interface ICell : INamedDomainModule, INotifyPropertyChanged
  {
    
    /// <summary>
    /// Connections between attributes and operations
    /// </summary>
    [Composition]
    IDomainObjectList<IDomainObjectConnection> Connections {
      // Getter only: connections are added or removed through the list, and the list itself cannot
      // be replaced.
      get;
    }


    /// <summary>
    /// List of Controller #root nodes
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IDeviceController> DeviceControllers {
      get;
    }


    /// <summary>
    /// List of external file directories
    /// </summary>
    [Composition]
    IDomainObjectList<IExternalFile> ExternalFiles {
      get;
    }

    /// <summary>
    /// Cell identifier
    /// </summary>
    [Persistent]
    [ReadOnly(true)]
    string Identifier {
      // ReadOnly(true) only locks the field in property grids; code can still assign it through
      // the setter.
      get; set;
    }


    /// <summary>
    /// List of robots networks connection
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IRobotsNetwork> RobotNetworks {
      get;
    }


    /// <summary>
    /// List of Subroutine greed roots
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<ICommandSubroutineDescription> Subroutines {
      get;
    }


    /// <summary>
    /// List of Transformation
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IPath> Paths {
      // Paths live here; execute-path statements refer to them by association.
      get;
    }

    /// <summary>
    /// List of robot gears rdf model roots
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IPhysicalObject> PhysicalObjects {
      get;
    }

    /// <summary>
    /// Collection of products present at ICell
    /// </summary>
    [Composition(1)]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IProduct> Products {
      // Products carries Composition(1), where the other lists use plain Composition.
      get;
    }

    /// <summary>
    /// World coordinate system holder
    /// </summary>
    [Composition(1, 1)]
    IGeometricFrame World {
      // Unlike the lists, World is replaced by assignment.
      get;
      set;
    }
  }
}
