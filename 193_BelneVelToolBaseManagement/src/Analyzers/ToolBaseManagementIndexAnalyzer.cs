/*
 * Flags tool and base references whose index is still 0 on controllers with firmware 8.3 or later.
 * References are split into a tool group (workpiece plus non-external TCP references) and a base
 * group (external TCP plus non-workpiece references). The zero-index members of each group are
 * captured. One error is emitted when either group has any. Its auto-assign solution covers only
 * the groups whose index pool was non-empty at analysis time, and it runs one closure per such
 * group, each re-reading its pool when applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ToolBaseManagement.Properties;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using Atoms = BelneVel.Atoms;

namespace BelneVel.ToolBaseManagement.Analyzers
{
  public class ToolBaseManagementIndexAnalyzer : AnalyzerBase<IDeviceController>
  {
    private readonly ISyritiaCommandManager commandManager;
    private readonly IToolBaseManagement toolBaseManagement;

    [InjectionConstructor]
    public ToolBaseManagementIndexAnalyzer(IToolBaseManagement toolBaseManagement, ISyritiaCommandManager commandManager)
    {
      this.toolBaseManagement = toolBaseManagement;
      this.commandManager = commandManager;
    }

    public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
    {
      if (String.IsNullOrEmpty(controller.FirmwareVersion))
      {
        yield break;
      }

      // Version parses the string, so text it cannot parse throws here during enumeration. "8.3"
      // compares equal to Version(8, 3) and passes.
      if (new Version(controller.FirmwareVersion) < new Version(8, 3))
      {
        // This analyzer is not supported for firmware versions below 8.3
        yield break;
      }

      List<Atoms.PhysicalObject.IFrameTcpBaseReference> workpieceReferences = toolBaseManagement.GetAllWorkpieceReferences(controller)
        .Cast<Atoms.PhysicalObject.IFrameTcpBaseReference>().ToList();
      workpieceReferences.AddRange(toolBaseManagement.GetAllNonExternalTcpReferences(controller).Cast<Atoms.PhysicalObject.IFrameTcpBaseReference>());
      List<Atoms.PhysicalObject.IFrameTcpBaseReference> nonWorkpieceReferences = toolBaseManagement.GetAllExternalTcpReferences(controller)
        .Cast<Atoms.PhysicalObject.IFrameTcpBaseReference>().ToList();
      nonWorkpieceReferences.AddRange(toolBaseManagement.GetAllNonWorkpieceReferences(controller).Cast<Atoms.PhysicalObject.IFrameTcpBaseReference>());

      // Index 0 marks a reference with no assigned number.
      List<Atoms.PhysicalObject.IFrameTcpBaseReference> workpieceReferencesWithUnassignedIndex = workpieceReferences
        .Where(r => r.Index == 0).ToList();

      List<Atoms.PhysicalObject.IFrameTcpBaseReference> nonWorkpieceReferencesWithUnassignedIndex =
        nonWorkpieceReferences.Where(r => r.Index == 0).ToList();

      if (workpieceReferencesWithUnassignedIndex.Count == 0
          && nonWorkpieceReferencesWithUnassignedIndex.Count == 0)
      {
        yield break;
      }

      List<Func<object, bool>> funcsList = new List<Func<object, bool>>();

      if (workpieceReferencesWithUnassignedIndex.Count > 0)
      {
        var availableToolIndices = toolBaseManagement.GetToolAvailableIndixes(controller);
        // The pool is checked only to decide whether to offer auto-assignment. The closure fetches
        // a fresh pool when the solution is applied.
        if (availableToolIndices.Count > 0)
        {
          // The type argument only selects the pool: ITcpReference means tool indices, and any
          // other type means base indices.
          funcsList.Add(GetProvideIndexesAutomaticallyFunc<Atoms.PhysicalObject.ITcpReference>(workpieceReferencesWithUnassignedIndex, controller));
        }
      }

      if (nonWorkpieceReferencesWithUnassignedIndex.Count > 0)
      {
        var availableBaseIndices = toolBaseManagement.GetBaseAvailableIndixes(controller);
        if (availableBaseIndices.Count > 0)
        {
          funcsList.Add(GetProvideIndexesAutomaticallyFunc<Atoms.PhysicalObject.IFrameReference>(nonWorkpieceReferencesWithUnassignedIndex, controller));
        }
      }

      yield return AnalyzerResult.Error(
        this,
        String.Format("{0}#UnassignedToolsBasesWithControllerName", controller.Name),
        String.Format(Resources.UnassignedToolsBasesWithControllerName, controller.DisplayName),
        CreateSolutions(funcsList));
    }

    private Solution[] CreateSolutions(List<Func<object, bool>> funcsList)
    {
      List<Solution> solutions = new List<Solution>();

      var solutionOpenToolBaseManagement = new Solution(
        Resources.OpenToolBaseManagement,
        o =>
        {
          commandManager.GetCommandInfo("BelneVel.OpenToolBaseManagementCommand").Command.Execute(null, null);
          return false;
        });
      solutions.Add(solutionOpenToolBaseManagement);

      // When no group closure exists, only the open-management solution is offered.
      if (funcsList.Count > 0)
      {
        var solutionSetIndexesAutomatically = new Solution(
          Resources.SetIndexesAutomatically,
          o =>
          {
            foreach (var func in funcsList)
            {
              func.Invoke(null);
            }
            
            return true;
          });
        solutions.Add(solutionSetIndexesAutomatically);
      }

      return solutions.ToArray();
    }

    /// <summary>
    /// Each reference, in enumeration order, gets the smallest index left in the pool, and that
    /// index is then removed. Example: a pool of {3, 5, 7} with four references assigns 3, 5 and 7,
    /// and the fourth keeps 0 because the loop stops once the pool is empty.
    /// </summary>
    private Func<object, bool> GetProvideIndexesAutomaticallyFunc<T>(
      IEnumerable<Atoms.PhysicalObject.IFrameTcpBaseReference> references,
      IDeviceController controller)
      where T : class, Atoms.PhysicalObject.IFrameTcpBaseReference
    {
      return o =>
        {
          var availableIndices = typeof(T) == typeof(Atoms.PhysicalObject.ITcpReference)
                                   ? toolBaseManagement.GetToolAvailableIndixes(controller)
                                   : toolBaseManagement.GetBaseAvailableIndixes(controller);

          foreach (var reference in references)
          {
            if (availableIndices.Count == 0)
            {
              break;
            }

            reference.Index = availableIndices.Min();
            // Removing the value just read back from Index keeps the next Min from returning it
            // again.
            availableIndices.Remove(reference.Index);
          }

          return true;
        };
    }
  }
}
