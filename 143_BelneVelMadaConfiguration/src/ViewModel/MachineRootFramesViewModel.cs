/*
 * Builds the cell-parameter group of root frames, with one RootFrameParameterViewModel per
 * controller involved in the machine's motion. InitializeItems gathers the distinct controllers of
 * the machine's motion slaves from ICellServices and adds the machine's own controller if it is
 * absent. Each controller gets its own MeasurementDataAccessor over the cell's hashed paths and
 * the machine's object store. Without cell services the group has no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class MachineRootFramesViewModel:ItemsPropertyViewModel
  {
    #region fields

    private readonly IKinematicMachine machine;

    private readonly ICellServices cellServices;

    #endregion fields

    #region properties

    public string AutomationId { get; set; }

    #endregion properties

    #region constructors and destructor

    public MachineRootFramesViewModel([NotNull] IKinematicMachine machine, [NotNull] IServiceProvider serviceProvider,
      Func<string, string> resolveResource,
      Common.LockHandling.LockCondition canParameterEditCondition, ICellServices cellServices)
      : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
    {
      this.machine = machine;
      this.cellServices = cellServices;

      GroupKey = "CellParameters";
      ResourceKey = "CellParameters";

      // The automation id comes from the controller's team name and stays null when there is no
      // controller or no team.
      if (machine.Controller != null && machine.Controller.Team != null)
      {
        this.AutomationId = machine.Controller.Team.DisplayName;
      }
    }

    #endregion constructors and destructor

    #region methods

    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      if (this.cellServices == null)
      {
        yield break;
      }

      // Distinct drops repeats when several slaves share one controller.
      var motiveControllers =
        this.cellServices.GetMotionSlaves(this.machine).Select(m => m.Controller).Distinct().ToList();
      if (this.machine.Controller != null && motiveControllers.Find(c => c == this.machine.Controller) == null)
      {
        motiveControllers.Add(this.machine.Controller);
      }


      var nameTemplate = ResolveResource("RootFrame");
      var descriptionTemplate = ResolveResource("RootFrameInfoWithControllerName");
      var objectStore = machine.GetService<Syritia.ObjectStore.IObjectStore>();
      // Sorting descending on the boolean puts the machine's own controller first; the rest follow
      // by display name.
      var orderedControllers = motiveControllers.OrderByDescending(c => c == machine.Controller).ThenBy(c => c.DisplayName);
      foreach (var controller in orderedControllers)
      {
        var hashPathProvider = new MeasurementDataAccessor.HashedPathProvider(cellServices.Cell);
        var dataAccessor = new MeasurementDataAccessor.MeasurementDataAccessor(controller, objectStore, hashPathProvider);

        bool isLocalController = controller == machine.Controller;
        // The local controller gets fixed resource texts. Other controllers are named like "Ctrl2
        // - " followed by the RootFrame text, and their description is the template formatted with
        // the controller name as argument {0}.
        var name = isLocalController ? ResolveResource("LocalRootFrame") : $"{controller.DisplayName} - {nameTemplate}";
        var info = isLocalController ? ResolveResource("RootFrameInfo") : string.Format(descriptionTemplate, controller.DisplayName);

        yield return new RootFrameParameterViewModel(machine, name, info, controller.DisplayName, ServiceProvider, ResolveResource,
          ParameterLockCondition, dataAccessor);
      }
    }
    #endregion methods
  }
}
