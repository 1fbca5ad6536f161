/*
 * Proposes replacement controllers and component changes for a device controller, and applies a
 * chosen proposal through injected commands. GetProposals gathers the controller's kinematic
 * machine sequence and the catalog's components and controllers. It narrows the controller catalog
 * to candidates of the same K/V family and size class, and hands all three to the
 * auto-configuration provider built from the controller's mada services. For controllers outside
 * the compact and small-size groups, the robot's required ballast resistor pack decides the size
 * filter. Apply runs add and delete commands per component item, and a change command when the
 * controller itself is replaced.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;

#endregion

namespace BelneVel.MadaConfiguration
{
  internal class ComponentProposalService : IComponentProposalService
  {
    private readonly IAddControllerComponentCommand addControllerComponentCommand;
    private readonly ICatalogService catalogService;
    private readonly IChangeControllerCommand changeControllerCommand;
    private readonly IDeleteControllerComponentCommand deleteControllerComponentCommand;
    private readonly IMadaServicesFactory madaServicesFactory;

    /// <summary>
    /// All five dependencies are required, and any null throws ArgumentNullException naming that
    /// parameter.
    /// </summary>
    public ComponentProposalService(IMadaServicesFactory madaServicesFactory, ICatalogService catalogService,
      IChangeControllerCommand changeControllerCommand, IAddControllerComponentCommand addControllerComponentCommand,
      IDeleteControllerComponentCommand deleteControllerComponentCommand)
    {
      if (madaServicesFactory == null)
      {
        throw new ArgumentNullException("madaServicesFactory");
      }
      if (catalogService == null)
      {
        throw new ArgumentNullException("catalogService");
      }
      if (changeControllerCommand == null)
      {
        throw new ArgumentNullException("changeControllerCommand");
      }
      if (addControllerComponentCommand == null)
      {
        throw new ArgumentNullException("addControllerComponentCommand");
      }
      if (deleteControllerComponentCommand == null)
      {
        throw new ArgumentNullException("deleteControllerComponentCommand");
      }

      this.madaServicesFactory = madaServicesFactory;
      this.catalogService = catalogService;
      this.changeControllerCommand = changeControllerCommand;
      this.addControllerComponentCommand = addControllerComponentCommand;
      this.deleteControllerComponentCommand = deleteControllerComponentCommand;
    }

    public IEnumerable<ControllerProposal> GetProposals([NotNull] IDeviceController controller)
    {
      if (controller == null)
      {
        throw new ArgumentNullException("controller");
      }

      // The provider is built from the services obtained for this controller, and the machine
      // sequence comes from the same services.
      var madaServices = madaServicesFactory.GetMadaServices(controller);
      var autoConfigurationProvider = madaServicesFactory.GetAutoConfigurationProvider(madaServices);

      var kinematicSequence = madaServices.GetKinematicMachineSequence(controller);

      // ToList gives the controller filter a concrete list to work on and hands the provider fixed
      // collections; the component catalog is passed on unfiltered.
      var componentCatalog = catalogService.GetElements<IControllerComponent>().ToList();
      var controllerCatalog = catalogService.GetElements<IDeviceController>().ToList();

      // Returns -1 when the sequence holds no robot, which selects no ballast-based filtering
      // below.
      var requiredBallastResistor = GetRequiredBallastResistor(kinematicSequence);

      var matchingControllers = GetMatchingControllers( controller, controllerCatalog, requiredBallastResistor ).ToList();

      return autoConfigurationProvider.GetControllerProposals(kinematicSequence, componentCatalog, matchingControllers);
    }

    public bool Apply([NotNull] IDeviceController controller, [NotNull] ProposalControllerItem proposal)
    {
      if (controller == null)
      {
        throw new ArgumentNullException("controller");
      }
      if (proposal == null)
      {
        throw new ArgumentNullException("proposal");
      }

      var changesApplied = false;
      // Only ProposalComponentItem children are considered, and an item in any state other than
      // Added or Deleted runs no command.
      foreach (var deviceComponent in proposal.Children.OfType <ProposalComponentItem>())
      {
        if (deviceComponent.State == ProposalItemState.Added)
        {
          changesApplied = true;
          // Added components are attached to the given controller, while deleted ones are removed
          // by passing the component alone.
          addControllerComponentCommand.Execute(controller, deviceComponent.Component);
        } else if (deviceComponent.State == ProposalItemState.Deleted)
        {
          changesApplied = true;
          deleteControllerComponentCommand.Execute(deviceComponent.Component);
        }
      }

      // The controller replacement runs after all component commands of this proposal have been
      // executed.
      if (proposal.State == ProposalItemState.Replaced)
      {
        changesApplied = true;
        changeControllerCommand.Execute(controller, proposal.ControllerProposal.ProposedController);
      }

      // True if at least one command ran; false means the proposal carried no change.
      return changesApplied;
    }

    /// <summary>
    /// Each size check accepts both the K and the V variant of its type, comparing against the
    /// string from DeviceControllerTypeValue.
    /// </summary>
    private static bool IsCompactController(IDeviceController controller)
    {
      return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_COMPACT) ||
             controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_COMPACT);
    }

    private static bool IsSmallSize2Controller(IDeviceController controller)
    {
      return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE2) ||
             controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE2);
    }

    private static bool IsSmallSizeController(IDeviceController controller)
    {
      return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE) ||
             controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE);
    }

    /// <summary>
    /// Gets the controllers that match to the current controller.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <param name="controllers">The controllers to check from.</param>
    /// <param name="requiredBallastResitor">The required ballast resitor.</param>
    /// <returns>Filtered list of controllers.</returns>
    private IEnumerable<IDeviceController> GetMatchingControllers(IDeviceController controller, IEnumerable<IDeviceController> controllers, int requiredBallastResitor)
    {
      // First restrict the candidates to the same K/V family, then drop the other size classes.
      var filterControllers = GetMatchingControllers (controller.ControllerType, controllers).ToList ();

      // The first matching branch wins; a small-size controller keeps only candidates that are
      // neither compact nor small-size 2, and the next two branches do the same for their own
      // class.
      if (IsSmallSizeController (controller)) 
      {
        filterControllers.RemoveAll (c => IsCompactController (c) || IsSmallSize2Controller (c)); 
      }
      else if (IsSmallSize2Controller (controller)) 
      {
        filterControllers.RemoveAll (c => IsCompactController (c) || IsSmallSizeController (c)); 
      }
      else if (IsCompactController (controller)) 
      {
        filterControllers.RemoveAll (c => IsSmallSizeController (c) || IsSmallSize2Controller (c)); 
      }
      else if (requiredBallastResitor == 150)
      {
        filterControllers.RemoveAll (c => IsCompactController (c) || IsSmallSizeController (c));
      }

      return filterControllers;
    }

    /// <summary>
    /// Gets the matching controllers that supports the combination of kinematic machines.
    /// </summary>
    /// <param name="controllerType">Type of the controller.</param>
    /// <param name="controllers">The controllers to check from.</param>
    /// <returns>Filtered list of controllers.</returns>
    /// if we get a V*** controller, we will only search for V*** controllers
    /// if we get a K*** controller, we will only search for K*** controllers
    private IEnumerable<IDeviceController> GetMatchingControllers(string controllerType, IEnumerable<IDeviceController> controllers)
    {
      // The copy keeps RemoveAll from touching the caller's sequence. A type starting with V or v
      // removes every candidate starting with K or k and the reverse, while a type starting with
      // neither letter keeps all candidates.
      var actualControllers = new List<IDeviceController>(controllers);

      if (controllerType.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
        actualControllers.RemoveAll(c => c.ControllerType.StartsWith("K", StringComparison.InvariantCultureIgnoreCase));

      if (controllerType.StartsWith("K", StringComparison.InvariantCultureIgnoreCase))
        actualControllers.RemoveAll(c => c.ControllerType.StartsWith("V", StringComparison.InvariantCultureIgnoreCase));

      return actualControllers;
      }

      /// <summary>
      /// Uses the first robot in the sequence, whose KRC parameters are read in its controller's
      /// environment context to supply the pack value. Returns -1 if no machine is a robot.
      /// </summary>
      private int GetRequiredBallastResistor(IEnumerable<IKinematicMachine> machines)
      {
      var robot = (machines.FirstOrDefault(m => m.IsRobot));
      if (robot != null)
      {
        var parameters = madaServicesFactory.GetParameters<IKinematicMachineParametersKrc>(robot, (madaServicesFactory.GetEnvironmentContext(robot.Controller)));
        return parameters.RequiredBallastResistorPack.Value;
      }

      return -1;
    }
  }
}
