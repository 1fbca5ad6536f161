/*
 * Reports one error per device controller when external offset driver connections point anywhere
 * other than the controller's ROBROOT kinematic. Analyze first checks the firmware version and
 * collects connections from every frame reference and external TCP reference. It then looks for
 * the ROBROOT machine among the non-robot kinematics, using their MADA services.
 * GetInvalidConnections filters the connections against that machine. The invalid list is captured
 * once, so both offered solutions, opening the management command or deleting the connections, act
 * on the same set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ToolBaseManagement.Properties;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using Resources = BelneVel.ToolBaseManagement.Properties.Resources;
using JetBrains.Annotations;

namespace BelneVel.ToolBaseManagement.Analyzers
{
  public class ExternalOffsetDriverRobRootAnalyzer : AnalyzerBase<IDeviceController>
  {
    /// <summary>
    /// Set by the constructor. The open-management solution looks up its command through this
    /// manager when the solution runs, not when the result is built.
    /// </summary>
    internal ISyritiaCommandManager CommandManager
    {
      get; private set;
    }
    /// <summary>
    /// Provides the frame and external TCP references whose connections are collected.
    /// </summary>
    internal IToolBaseManagement ToolBaseManagement
    {
      get; private set;
    }

    [InjectionConstructor]
    public ExternalOffsetDriverRobRootAnalyzer(IToolBaseManagement toolBaseManagement, ISyritiaCommandManager commandManager)
    {
      ToolBaseManagement = toolBaseManagement;
      CommandManager = commandManager;
    }

    /// <summary>
    /// Because this is an iterator, the null checks run only when enumeration starts, not at the
    /// call. A connection is yielded when its sink is not an IExternalOffsetDriver, when the driver
    /// has no kinematic node, or when that node belongs to a machine other than robRootKinematic.
    /// </summary>
    public static IEnumerable<IExternalOffsetDriverConnection> GetInvalidConnections([JetBrains.Annotations.NotNull] IEnumerable<IExternalOffsetDriverConnection> connections, [JetBrains.Annotations.NotNull] IKinematicMachine robRootKinematic)
    {
      if (connections == null)
      {
        throw new ArgumentNullException("connections");
      }

      if (robRootKinematic == null)
      {
        throw new ArgumentNullException("robRootKinematic");
      }

      foreach (IExternalOffsetDriverConnection connection in connections)
      {
        IExternalOffsetDriver driver = connection.Sink as IExternalOffsetDriver;
        if (driver == null || driver.KinematicNode == null || driver.KinematicNode.KinematicMachine != robRootKinematic)
        {
          yield return connection;
        }
      }
    }

    public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
    {
      if (!IsAnalysisRequired(controller.FirmwareVersion))
      {
        yield break;
      }

      // The list is built eagerly here, before the ROBROOT lookup, so the reference queries run
      // even when the analysis ends for lack of a ROBROOT machine.
      IEnumerable<IExternalOffsetDriverConnection> externalOffsetDriverConnections = GetExternalOffsetDriverConnections(controller);

      IKinematicMachine robRootKinematic = GetRobRootKinematic(controller);
      if (robRootKinematic == null)
      {
        yield break;
      }

      // Materialized so that the Any check and the removal solution's closure see the same fixed
      // set instead of re-running the filter.
      List<IExternalOffsetDriverConnection> invalidConnections = GetInvalidConnections(externalOffsetDriverConnections, robRootKinematic).ToList();
      if (invalidConnections.Any())
      {
        IKinematicMachine robot = controller.GetKinematicMachines().FirstOrDefault(m => m.IsRobot);
        // With no robot machine on the controller, the message is formatted with an empty name.
        var robotName = robot != null ? robot.DisplayName : string.Empty;
        yield return AnalyzerResult.Error(
          this,
          string.Format("{0}#FaultyExternalOffsetDriverConnectionWithControllerName", controller.Name),
          string.Format(Resources.InvalidExternalOffsetDriverUsage, robotName),
          CreateSolutions(invalidConnections));
      }
    }

    internal static IKinematicMachine GetRobRootKinematic(IDeviceController controller)
    {
      // Only non-robot machines are considered, and the first whose services report
      // ExKinType.ROBROOT is returned. A missing factory, services object or services interface on
      // any machine checked ends the search with null, even if a later machine would match.
      foreach (IKinematicMachine kinematicMachine in controller.GetKinematicMachines().Where(m => !m.IsRobot))
      {
        var madaServicesFactory = kinematicMachine.GetService<MadaConfiguration.Interfaces.IMadaServicesFactory>();
        if (madaServicesFactory == null)
        {
          return null;
        }

        var madaServices = madaServicesFactory.GetMadaServices(kinematicMachine.Controller);
        if (madaServices == null)
        {
          return null;
        }

        var servicesInterface = madaServices.GetKinematicMachineServices(kinematicMachine);
        if (servicesInterface == null)
        {
          return null;
        }

        if (servicesInterface.GetExKinType() == ExKinType.ROBROOT)
        {
          return kinematicMachine;
        }
      }

      return null;
    }

    internal static bool IsAnalysisRequired(string firmwareVersion)
    {
      if (string.IsNullOrEmpty(firmwareVersion))
      {
        return false;
      }

      // The firmware version is tested against the range "[8.5;". An ArgumentException from the
      // parser is written to the output window and treated as not required, so Analyze yields
      // nothing.
      try
      {
        var versionRange = new VersionRangeParser();
        return versionRange.IsInRange(firmwareVersion, "[8.5;");
      }
      catch (ArgumentException ex)
      {
        OutputWindow.Error(ex.Message);
        return false;
      }
    }

    private Solution[] CreateSolutions(IEnumerable<IExternalOffsetDriverConnection> invalidConnections)
    {
      var solutions = new List<Solution>();
      // Opening the management command returns false, whereas the removal solution below returns
      // true after its loop.
      var solutionOpenToolBaseManagement = new Solution(
        Resources.OpenToolBaseManagement,
        o =>
          {
            this.CommandManager.GetCommandInfo("BelneVel.OpenToolBaseManagementCommand").Command.Execute(null, null);
            return false;
          });
      solutions.Add(solutionOpenToolBaseManagement);

      var solutionRemoveExternalKinematicDrivers = new Solution(
        Resources.RemoveInvalidExternalOffsetDriverUsages,
        o =>
        {
          foreach (IExternalOffsetDriverConnection invalidConnection in invalidConnections)
          {
            var connectionCommandProvider = invalidConnection.GetService<AtomsServices.Interfaces.ICommandProvider>();
            // Connections without a command provider are skipped. Source and sink go through
            // as-casts, so a value of another type reaches the delete command as null.
            if (connectionCommandProvider != null)
            {
              connectionCommandProvider.GetCommand<AtomsServices.Commands.IDeleteExternalOffsetDriverConnection>().Execute(invalidConnection.Source as Atoms.PhysicalObject.IFrameReference, invalidConnection.Sink as IExternalOffsetDriver);
            }
          }

          return true;
        });
      solutions.Add(solutionRemoveExternalKinematicDrivers);

      return solutions.ToArray();
    }

    private IEnumerable<IExternalOffsetDriverConnection> GetExternalOffsetDriverConnections(IDeviceController controller)
    {
      // Union drops references that appear in both lists, using default equality, before their
      // connections are gathered.
      var refs = ToolBaseManagement.GetAllFrameReferences(controller).Cast<Atoms.PhysicalObject.IFrameTcpBaseReference>()
        .Union(ToolBaseManagement.GetAllExternalTcpReferences(controller).Cast<Atoms.PhysicalObject.IFrameTcpBaseReference>());

      List<IExternalOffsetDriverConnection> connections = new List<IExternalOffsetDriverConnection>();
      foreach (var reference in refs)
      {
        connections.AddRange(reference.GetConnections<IExternalOffsetDriverConnection>());
      }

      return connections;
    }
  }
}
