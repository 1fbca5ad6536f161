namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
  using BelneVel.MadaConfiguration.Connections;
  using BelneVel.MadaConfiguration.Interfaces;
  using BelneVel.MadaConfiguration.KrcTypes;
  using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;

  /// <summary>
  /// Provides methods to create each node component
  /// </summary>
  public class ViewModelCreator
  {
    /// <summary>
    /// Dictionary with known componentes that are mapped to their UserControl.s
    /// </summary>
    [NotNull]
    public static readonly Dictionary<string, string> KnowComponents = new Dictionary<string, string>
    {
      { "KPP0", "Kpp0Template" },
      { "KPP1-40", "Kpp1Template" },
      { "KPP1-64", "Kpp1Template" },
      { "KPP2-40", "Kpp2Template" },
      { "KPP3-20", "Kpp3Template" },
      { "KPP011sr", "KPP011srTemplate" },
      { "KPP031sr", "KPP011srTemplate" },
      { "KSP-20", "KspTemplate" },
      { "KSP-40", "KspTemplate" },
      { "KSP-64", "KspTemplate" },
      { "KSP061sr", "KSP061srTemplate" },
      { "RDC", "RdcTemplate" },
      { "micro-RDC", "microRdcTemplate" },
      { "ExternalResolver", "ExternalResolverTemplate" },
      { "PositionTracker", "PositionTrackerTemplate" },
      { "CIB", "CibTemplate" },
      { "CIBsr", "CibSRTemplate" },
      { "KSP-300-6", "KSP300x6Template" },
      { "KSP-300-4", "KSP300x4Template" },
      { "KSP-300-2", "KSP300x2Template" },
      { "KSP-600-6S", "KSP600x6Template" },
      { "KSP-600-7S", "KSP600x7Template" },
      { "KSP-600-6M", "KSP600x6Template" },
      { "KSP-600-7M", "KSP600x7Template" },
      { "KSP-600-6L", "KSP600x6Template" },
      { "KSP-600-6L (Mode: 5 Axes)", "KSP600x6_5AxesTemplate" },
      { "KSP-600-7L", "KSP600x7Template" },
      { "KSP-600-7L (Mode: 5+1 Axes)", "KSP600x7_5+1AxesTemplate" },
      { "KSP-600-3L", "KSP600x3Template" }
    };

    /// <summary>
    /// The logger
    /// </summary>
    private static IOutputWindow logger;

    /// <summary>
    /// Gets or sets the mada services.
    /// </summary>
    /// <value>
    /// The mada services.
    /// </value>
    public static IMadaServices MadaServices { get; set; }

    /// <summary>
    /// Gets the Function that will be called on rename.
    /// </summary>
    public static Action<INamedDomainObject> NameNode { get; set; }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    /// <value>
    /// The logger.
    /// </value>
    protected static IOutputWindow Logger
    {
      // Created on first use and cached. It writes to the same output window name as the
      // NodeViewModel logger.
      get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.CabinetConfigurationLayout")); }
    }

    /// <summary>
    /// Creates the not converted.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="connectionManager">The connection manager.</param>
    /// <returns></returns>
    /// <exception cref="System.IO.InvalidDataException">For the type  + data.GetType() +  no view model is registered</exception>
    public static NodeViewModel CreateNode([NotNull] IDomainObject data, [NotNull] IMadaConnectionManager connectionManager)
    {
      // The checks run in a fixed order and the first match wins. An object that implements
      // several of these interfaces gets a controller component node before a drive node, and so
      // on down the list.
      var controller = data as IControllerComponent;
      if (controller != null)
      {
        return CreateControllerComponentNode(controller, connectionManager);
      }

      var drive = data as IDrive;
      if (drive != null)
      {
        return CreateDriveNode(connectionManager, drive);
      }

      var kinematicMachine = data as IKinematicMachine;
      if (kinematicMachine != null && IsConveyor(kinematicMachine))
      {
        return new ConveyorViewModel(kinematicMachine, connectionManager);
      }

      var fieldBusNode = data as IFieldBusNode;
      if (fieldBusNode != null)
      {
        return CreateViewModel(fieldBusNode, connectionManager);
      }

      // This is reached for every other type, including a kinematic machine without the conveyor
      // properties node that is not a field bus node either.
      throw new InvalidDataException("For the type " + data.GetType() + " no view model is registered");
    }

    /// <summary>
    /// Creates the not converted.
    /// </summary>
    /// <param name="couplingGroupData">The coupling group data.</param>
    /// <param name="connectionManager">The connection manager.</param>
    /// <returns></returns>
    public static NodeViewModel CreateNode(CouplingGroupData couplingGroupData, IMadaConnectionManager connectionManager)
      {
        // Drives and Nodes are paired by index, so Nodes must hold at least as many entries as
        // Drives. Null drive slots are skipped, so the child list can be shorter than Drives.
        var childs = new List<CouplingNodeViewModel>();

        for (int i = 0; i < couplingGroupData.Drives.Count; i++)
        {
          var drive = couplingGroupData.Drives[i];
          var node = couplingGroupData.Nodes[i];
          if (drive != null)
          {
            string driveName;
            if (GetDriveName(drive, out driveName))
            {
              childs.Add(new CouplingNodeViewModel(node, drive, driveName, MadaServices, connectionManager));  
            }
            else
            {
              // DefaultName is used when no name can be built, e.g. MadaServices is unset or the
              // drive has no number.
              childs.Add(new CouplingNodeViewModel(node, drive, drive.DefaultName(), MadaServices, connectionManager));
            }
          }
        }

        return new CouplingGroupNodeViewModel(couplingGroupData, childs, connectionManager);
      }

    /// <summary>
    /// Gets the name of the drive.
    /// </summary>
    /// <param name="drive">The drive.</param>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public static bool GetDriveName(IDrive drive, [NotNull] out string name)
    {
      // On every false return, name stays null, so callers must supply their own fallback.
      name = null;
      if (drive == null || MadaServices == null)
      {
        return false;
      }

      IKinematicNode node = GetNode(drive);
      if (node == null)
      {
        return false;
      }

      var nodeName = node.GetIdentifier();
      // A master drive with no slave drives is shown by the node identifier alone. Otherwise the
      // drive number is appended: identifier "A1" with drive number 3 gives "A1 (Drive 3)".
      if (node.MasterDrive != null && node.MasterDrive.SlaveDrives.Count == 0)
      {
        name = nodeName;
        return true;
      }

      var driveNumber = MadaServices.GetDriveNumber(drive);
      // A result of -1 means no drive number is assigned, so no name is built.
      if (driveNumber == -1)
      {
        return false;
      }

      name = string.Format("{0} (Drive {1})", nodeName, driveNumber);
      return true;
    }

    /// <summary>
    /// Determines whether [is conveyor] [the specified conveyor candidate].
    /// </summary>
    /// <param name="conveyorCandidate">The conveyor candidate.</param>
    /// <returns></returns>
    public static bool IsConveyor(IKinematicMachine conveyorCandidate)
    {
      // A kinematic machine counts as a conveyor only by the presence of this properties node.
      return conveyorCandidate.PropertiesRoot.ContainsNode(KnownPropertiesNodes.Conveyor);
    }

    /// <summary>
    /// Creates the ViewModel for a controller component.
    /// </summary>
    /// <param name="controllerComponent">The controller component.</param>
    /// <param name="connectionManager">The connection manager.</param>
    /// <returns>The <see cref="NodeViewModel" />.</returns>
    [NotNull]
    private static NodeViewModel CreateControllerComponentNode(IControllerComponent controllerComponent, IMadaConnectionManager connectionManager)
    {
      Logger.Debug("Creating ViewModel for Controller Component {0}.", controllerComponent.DisplayName);
      // The lookup is an exact, case-sensitive key match. Any component type not listed gets the
      // generic view model.
      if (KnowComponents.ContainsKey(controllerComponent.ComponentType))
      {
        return new ControllerComponentNodeViewModel(controllerComponent, KnowComponents[controllerComponent.ComponentType], connectionManager, MadaServices);
      }

      return new GenericControllerComponentNodeViewModel(controllerComponent, MadaServices, connectionManager);
    }

    /// <summary>
    /// Creates the node view model for a drive.
    /// </summary>
    /// <param name="connectionManager">The connection manager.</param>
    /// <param name="drive">The drive.</param>
    /// <returns>The <see cref="NodeViewModel" />.</returns>
    [NotNull]
    private static NodeViewModel CreateDriveNode(IMadaConnectionManager connectionManager, IDrive drive)
    {
      string driveName;
      // DisplayName is the fallback when GetDriveName cannot build a name.
      if (!GetDriveName(drive, out driveName))
      {
        driveName = drive.DisplayName;
      }

      Logger.Debug("Creating ViewModel for Drive {0}.", driveName);
      return new DriveNodeViewModel(drive, connectionManager, driveName) { MadaServices = MadaServices };
    }

    /// <summary>
    /// Creates the node view model for a field bus node.
    /// </summary>
    /// <param name="fieldBusNode">The field bus node.</param>
    /// <param name="connectionManager">The connection manager.</param>
    /// <returns>The <see cref="NodeViewModel" />.</returns>
    [NotNull]
    private static NodeViewModel CreateViewModel([NotNull] IFieldBusNode fieldBusNode, IMadaConnectionManager connectionManager)
    {
      // A field bus node whose description belongs to a controller component is shown as that
      // component's node, not as a generic DTM device.
      var controllerComponent = fieldBusNode.FieldBusDescription.Parent as IControllerComponent;
      if (controllerComponent != null)
      {
        return CreateControllerComponentNode(controllerComponent, connectionManager);
      }

      Logger.Debug("Creating ViewModel for generic DTM device {0}.", fieldBusNode.DisplayName);
      return new GenericDtmViewModel(fieldBusNode, connectionManager);
    }

    /// <summary>
    /// Gets the node model of the drive (First parent that is a kineamtic node).
    /// </summary>
    /// <param name="drive">The drive.</param>
    /// <returns></returns>
    private static IKinematicNode GetNode(IDrive drive)
    {
      if (drive == null)
      {
        return null;
      }

      var kinematicNode = drive.Parent as IKinematicNode;
      if (kinematicNode != null)
      {
        return kinematicNode;
      }

      // Climbs through parent drives, so a drive nested under other drives resolves to its nearest
      // kinematic node ancestor. Returns null when the chain leaves drives before reaching one.
      return GetNode(drive.Parent as IDrive);
    }
  }
}
