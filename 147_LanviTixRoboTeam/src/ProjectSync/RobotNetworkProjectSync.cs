/*
 * Mirrors robot networks from the robot team manager into the Atoms object store as networks,
 * teams, controller memberships and semaphores. After Initialize subscribes to the manager, each
 * added network gets a Changed handler and a full sync, each change is applied by its change type,
 * and a removed network is unsubscribed and its Atoms counterpart deleted. A simulation network or
 * team is linked to its Atoms object by an object path stored in its "WoVNetworkSystemPath" or
 * "WoVTeamSystemPath" property. The sync and change handlers edit inside an OsTrans, calling
 * EndUpdate only when no exception occurred, and they log errors without rethrowing. Exit removes
 * the manager subscriptions.
 */
namespace LanviTix.RoboTeam.ProjectSync
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;
  using Syritia.Components;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Landalia.Logging;
  using LanviTix.AtomsUtils;
  using LanviTix.ProgrammingCore.RoboTeam;
  using LanviTix.ProgrammingCore.Statements;
  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.AtomsServicesInterfaces;
  using TelveVo.Create3D;
  using TelveVo.UX.Shared;
  using IApplication = TelveVo.Create3D.IApplication;
  using IRoboTeam = BelneVel.Atoms.Device.IRoboTeam;
  using IServiceProvider = System.IServiceProvider;

  [Export(typeof(IPlugin))]
  public class RobotNetworkProjectSync : IPlugin
  {
    private static readonly ILogger Logger = LoggerFactory.GetLogger<RobotNetworkProjectSync>();

    private readonly IApplication application;

    private readonly IAtomsResolver atomsResolver;

    private readonly IAtomsServices atomsServices;

    private readonly ICommandProvider commandProvider;

    private readonly IDomainObjectManager objectManager;

    private readonly IRoboTeamManager roboTeamManager;

    [ImportingConstructor]
    public RobotNetworkProjectSync(
      IApplication application,
      IRoboTeamManager roboTeamManager,
      IAtomsResolver atomsResolver,
      ISyritiaComponentFramework componentFramework)
    {
      this.application = application;
      this.roboTeamManager = roboTeamManager;
      this.atomsResolver = atomsResolver;
      // Both services come from the component framework viewed as an IServiceProvider; the object
      // manager is read from the Atoms services, so that lookup must succeed before the
      // constructor can finish.
      this.atomsServices =
        ((IServiceProvider) componentFramework).GetService<IAtomsServices>();
      this.commandProvider =
        ((IServiceProvider) componentFramework).GetService<ICommandProvider>();
      this.objectManager = this.atomsServices.ObjectStore.DomainObjectManager;
    }

    public void Initialize()
    {
      this.roboTeamManager.RobotNetworkAdded += this.OnRobotNetworkAdded;
      this.roboTeamManager.RobotNetworkRemoved += this.OnRobotNetworkRemoved;
    }

    public void Exit()
    {
      this.roboTeamManager.RobotNetworkAdded -= this.OnRobotNetworkAdded;
      this.roboTeamManager.RobotNetworkRemoved -= this.OnRobotNetworkRemoved;
    }

    /// <summary>
    /// While the application is closing a layout, the create, change and remove paths return
    /// without touching the object store.
    /// </summary>
    private bool ReactionSuspended => this.application.IsClosingLayout;

    private void CreateAtomsNetwork(IRobotNetwork simNetwork)
    {
      if (this.ReactionSuspended)
        return;

      // All edits of one full sync share this transaction; on an exception EndUpdate is skipped
      // and the transaction is only disposed.
      using (var osTrans = new OsTrans(
               this.atomsServices.ObjectStore,
               "Synchronizing changes for network '" + simNetwork.Name + "'"))
      {
        try
        {
          var theCell = this.atomsServices.TheCell;
          var atomsNetwork = this.GetOrCreateNetwork(
            simNetwork,
            theCell.RobotNetworks,
            theCell);
          // The time master is cleared when the network has none, and also when the resolver finds
          // no device for it.
          atomsNetwork.TimeMaster = simNetwork.TimeMaster == null
                                      ? null
                                      : this.atomsResolver
                                        .GetDomainObject<IActiveDevice>(
                                          simNetwork.TimeMaster)
                                        ?.Controller;

          // Teams and their members are synced before the network's independent members.
          foreach (var simTeam in simNetwork.GetRoboTeams())
          {
            var atomsTeam = this.GetOrCreateTeam(atomsNetwork, simTeam);
            // The simulation flag says the pendant is shared, the Atoms flag says it is disabled,
            // hence the negation.
            atomsTeam.IsSharedPendantDisabled = !simTeam.SharedPendant;

            foreach (var member in simTeam.GetMembers())
              this.HandleTeamMember(member, atomsTeam);

            // Each full sync rebuilds the team's semaphores from scratch.
            this.RefreshSemaphores(atomsTeam, simTeam);
          }

          foreach (var member in simNetwork.GetMembers())
            this.HandleIndependentNetworkMember(member, atomsNetwork);

          osTrans.EndUpdate();
        }
        catch (Exception ex)
        {
          Logger.Error("Error in RefreshCellNetworksAndTeams" + Environment.NewLine + ex);
        }
      }
    }

    /// <summary>
    /// Finds the Atoms network whose path, taken relative to TheCell, equals the string stored on
    /// the simulation network; with no stored property nothing is searched. With allowCreate false
    /// the match or null is returned and nothing changes. Otherwise a missing network is created by
    /// command and its path written back, so the next call finds it; e.g. a new simulation network
    /// with no property gets created once, and later change events then resolve it by path. The
    /// display name is refreshed on every creating call.
    /// </summary>
    private IRobotsNetwork GetOrCreateNetwork(
      IRobotNetwork simNetwork,
      IEnumerable<IRobotsNetwork> atomsNetworks,
      ICell atomsCell,
      bool allowCreate = true)
    {
      // Search existing network
      var atomsNetwork = simNetwork.PropertyNames.Contains(
        "WoVNetworkSystemPath")
                           ? atomsNetworks.FirstOrDefault(
                             n => this.objectManager.GetPath(this.atomsServices.TheCell, n)
                                    .Equals(
                                      simNetwork.GetPropertyValue<string>(
                                        "WoVNetworkSystemPath")))
                           : null;

      if (!allowCreate)
        return atomsNetwork;

      if (atomsNetwork == null)
      {
        var command =
          this.commandProvider.GetCommand<IAddRobotsNetworkCommand>(
            this.atomsServices.ObjectStore);
        command.Cell = atomsCell;

        command.Execute();
        atomsNetwork = command.CreatedNetwork;
        simNetwork.SetPropertyValue(
          "WoVNetworkSystemPath",
          this.objectManager.GetPath(this.atomsServices.TheCell, atomsNetwork),
          false);
      }

      atomsNetwork.DisplayName = simNetwork.Name;

      return atomsNetwork;
    }

    /// <summary>
    /// Same path matching as for networks, but only among the teams of the given network: a stored
    /// path that points to a team elsewhere matches nothing, so with allowCreate a new team is
    /// created here and the property overwritten.
    /// </summary>
    private IRoboTeam GetOrCreateTeam(
      IRobotsNetwork atomsNetwork,
      ProgrammingCore.RoboTeam.IRoboTeam simTeam,
      bool allowCreate = true)
    {
      var atomsTeams = atomsNetwork.RoboTeams;

      var atomsTeam = simTeam.PropertyNames.Contains("WoVTeamSystemPath")
                        ? atomsTeams.FirstOrDefault(
                          t => this.objectManager.GetPath(this.atomsServices.TheCell, t)
                                 .Equals(
                                   simTeam.GetPropertyValue<string>(
                                     "WoVTeamSystemPath")))
                        : null;

      if (!allowCreate)
        return atomsTeam;

      if (atomsTeam == null)
      {
        var command =
          this.commandProvider.GetCommand<IAddRoboTeamCommand>(
            this.atomsServices.ObjectStore);
        command.Network = atomsNetwork;
        command.Cell = atomsNetwork.Cell;

        command.Execute();
        atomsTeam = command.CreatedTeam;
        simTeam.SetPropertyValue(
          "WoVTeamSystemPath",
          this.objectManager.GetPath(this.atomsServices.TheCell, atomsTeam),
          false);
      }

      atomsTeam.DisplayName = simTeam.Name;

      return atomsTeam;
    }

    /// <summary>
    /// Adds the device's controller to the network by command unless it already belongs to it, so
    /// repeated syncs do not add it twice.
    /// </summary>
    private void HandleIndependentNetworkMember(
      ISimComponent simComponent,
      IRobotsNetwork atomsNetwork)
    {
      var device = this.atomsResolver.GetDomainObject<IActiveDevice>(simComponent);
      if (device.Controller.Network == atomsNetwork)
        return;

      var addControllerCommand = this.commandProvider
        .GetCommand<IAddControllerToRobotsNetworkCommand>(
          this.atomsServices.ObjectStore);
      addControllerCommand.DeviceController = device.Controller;
      addControllerCommand.RobotsNetwork = atomsNetwork;
      addControllerCommand.Execute();
    }

    /// <summary>
    /// Same check-then-add as for independent members, but against the controller's team.
    /// </summary>
    private void HandleTeamMember(ISimComponent simComponent, IRoboTeam atomsTeam)
    {
      var device = this.atomsResolver.GetDomainObject<IActiveDevice>(simComponent);
      if (device.Controller.Team == atomsTeam)
        return;

      var addControllerCommand = this.commandProvider
        .GetCommand<IAddControllerToTeamCommand>(this.atomsServices.ObjectStore);
      addControllerCommand.DeviceController = device.Controller;
      addControllerCommand.RoboTeam = atomsTeam;
      addControllerCommand.Execute();
    }

    private void OnRobotNetworkAdded(object sender, RobotNetworkEventArgs e)
    {
      // Subscribed before the sync call, so the handler is attached even while reactions are
      // suspended and the initial sync is skipped.
      e.RobotNetwork.Changed += this.OnRobotNetworkChanged;
      this.CreateAtomsNetwork(e.RobotNetwork);
    }

    private void OnRobotNetworkChanged(object sender, RobotNetworkChangedEventArgs e)
    {
      if (this.ReactionSuspended)
        return;

      // The sender is cast to IRobotNetwork; the change is applied to the network that raised the
      // event.
      this.RefreshCellNetworksAndTeams(sender as IRobotNetwork, e);
    }

    private void OnRobotNetworkRemoved(object sender, RobotNetworkEventArgs e)
    {
      // Unsubscribed before the Atoms network is removed, so no further change events reach a
      // network being deleted.
      e.RobotNetwork.Changed -= this.OnRobotNetworkChanged;
      this.RemoveAtomsNetwork(e.RobotNetwork);
    }

    private void RefreshCellNetworksAndTeams(
      IRobotNetwork simNetwork,
      RobotNetworkChangedEventArgs eventArgs)
    {
      using (var osTrans = new OsTrans(
               this.atomsServices.ObjectStore,
               $"Synchronizing RobotNetwork changes '{eventArgs.ChangeType}' for '{simNetwork.Name}'"))
      {
        try
        {
          // Lookup only: changes to a network that has no matching Atoms network are ignored
          // rather than creating one.
          var atomsNetwork = this.GetOrCreateNetwork(
            simNetwork,
            this.atomsServices.TheCell.RobotNetworks,
            this.atomsServices.TheCell,
            false);
          // Returning here leaves the using block, disposing the transaction without EndUpdate.
          if (atomsNetwork == null)
            return;

          switch (eventArgs.ChangeType)
          {
            case RobotNetworkChangeType.DisplayName:
              atomsNetwork.DisplayName = simNetwork.Name;
              break;
            case RobotNetworkChangeType.TimeMaster:
              atomsNetwork.TimeMaster = simNetwork.TimeMaster == null
                                          ? null
                                          : this.atomsResolver
                                            .GetDomainObject<IActiveDevice>(simNetwork.TimeMaster)
                                            ?.Controller;
              break;
            case RobotNetworkChangeType.AddMember:
              this.HandleIndependentNetworkMember(eventArgs.Member, atomsNetwork);
              break;
            case RobotNetworkChangeType.RemoveMember:
              // Removes the member's controller straight from the network's Controllers collection
              // instead of going through a command.
              atomsNetwork.Controllers.Remove(
                this.atomsResolver
                  .GetDomainObject<IActiveDevice>(eventArgs.Member)
                  ?.Controller);
              break;
            case RobotNetworkChangeType.AddTeam:
            // Both cases only ensure the team exists and refresh its display name.
            case RobotNetworkChangeType.SetSharedSafetyMaster:
              this.GetOrCreateTeam(atomsNetwork, eventArgs.RoboTeam);
              break;
            case RobotNetworkChangeType.RemoveTeam:
            {
              // Team removal never creates a team; an unmatched team leaves the store untouched.
              var atomsTeam = this.GetOrCreateTeam(atomsNetwork, eventArgs.RoboTeam, false);
              if (atomsTeam != null)
              {
                var removeTeamCommand = this.commandProvider.GetCommand<IRemoveRoboTeamCommand>(
                  this.atomsServices.ObjectStore);
                removeTeamCommand.RoboTeam = atomsTeam;
                removeTeamCommand.Execute();
              }

              break;
            }
            case RobotNetworkChangeType.SetSharedPendant:
              // Creates the team first if it has no Atoms counterpart, then copies the inverted
              // pendant flag.
              this.GetOrCreateTeam(atomsNetwork, eventArgs.RoboTeam)
                .IsSharedPendantDisabled = !eventArgs.RoboTeam.SharedPendant;
              break;
            case RobotNetworkChangeType.AddSemaphore:
            case RobotNetworkChangeType.RemoveSemaphore:
            {
              // Adding or removing one semaphore rebuilds the whole list, but only for a team that
              // already exists.
              var atomsTeam = this.GetOrCreateTeam(atomsNetwork, eventArgs.RoboTeam, false);
              if (atomsTeam != null)
                this.RefreshSemaphores(atomsTeam, eventArgs.RoboTeam);

              break;
            }
            case RobotNetworkChangeType.AddMemberToTeam:
              var parentTeam = this.GetOrCreateTeam(atomsNetwork, eventArgs.RoboTeam);
              this.HandleTeamMember(eventArgs.Member, parentTeam);
              break;
            case RobotNetworkChangeType.RemoveMemberFromTeam:
              // The remove command is given only the controller; the team is not looked up.
              var member = this.atomsResolver
                .GetDomainObject<IActiveDevice>(eventArgs.Member)
                ?.Controller;
              if (member != null)
              {
                var removeMemberCommand = this.commandProvider
                  .GetCommand<IRemoveControllerFromTeamCommand>(
                    this.atomsServices.ObjectStore);
                removeMemberCommand.DeviceController = member;
                removeMemberCommand.Execute();
              }

              break;
            default:
              // An unknown change type throws here, is logged by the catch below, and the
              // transaction ends without EndUpdate.
              throw new ArgumentOutOfRangeException();
          }

          osTrans.EndUpdate();
        }
        catch (Exception ex)
        {
          Logger.Error(
            "Error in RefreshCellNetworksAndTeams" + Environment.NewLine + ex);
        }
      }
    }

    /// <summary>
    /// Clears the team's semaphores, copies the restore setting, then creates one Atoms semaphore
    /// per simulation semaphore with its name, master and sequence number. Each priority list
    /// starts with the master, followed by every resolved robot controller in simulation order,
    /// skipping unresolved ones and the master itself: master A with robots B, A, C gives A, B, C,
    /// and if C cannot be resolved the list is A, B.
    /// </summary>
    private void RefreshSemaphores(IRoboTeam atomsTeam, ProgrammingCore.RoboTeam.IRoboTeam simTeam)
    {
      atomsTeam.Semaphores.Clear();
      atomsTeam.WorkspaceRestore = simTeam.SemaphoresRestore;
      foreach (var semaphore in simTeam.Semaphores)
      {
        var master = this.atomsResolver.GetDomainObject<IActiveDevice>(semaphore.Master)
          ?.Controller;
        var command = new AddSemaphoreCommand(this.atomsServices.ObjectStore)
                        {DisplayName = semaphore.Name, Master = master};
        command.Execute();
        var created = command.CreatedSemaphore;
        var priorityList = created.PriorityList;
        created.SequenceNumber = semaphore.SequenceNumber;
        priorityList.Clear();
        priorityList.Add(master);
        foreach (var robotController in semaphore.Robots.Select(
                   s => this.atomsResolver.GetDomainObject<IActiveDevice>(s)
                     ?.Controller))
          if (robotController != null && !Equals(robotController, master))
            priorityList.Add(robotController);
      }
    }

    /// <summary>
    /// Lookup without creating; a network that never got a stored path, or whose path matches
    /// nothing, is left alone.
    /// </summary>
    private void RemoveAtomsNetwork(IRobotNetwork simNetwork)
    {
      if (this.ReactionSuspended)
        return;

      var atomsNetwork = this.GetOrCreateNetwork(
        simNetwork,
        this.atomsServices.TheCell.RobotNetworks,
        this.atomsServices.TheCell,
        false);
      if (atomsNetwork == null)
        return;

      var command = this.commandProvider.GetCommand<IRemoveRobotsNetworkCommand>(
        this.atomsServices.ObjectStore);
      command.RobotsNetwork = atomsNetwork;
      command.Execute();
    }
  }
}
