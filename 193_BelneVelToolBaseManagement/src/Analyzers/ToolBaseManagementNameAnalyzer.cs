/*
 * Warns about each TCP and frame reference of a controller with firmware 8.3 or later whose
 * display name is longer than 24 characters. Each warning carries a solution that trims that one
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ProjectAnalysis.Ioc;
using Atoms = BelneVel.Atoms;

namespace BelneVel.ToolBaseManagement.Analyzers
{
  public class ToolBaseManagementNameAnalyzer : AnalyzerBase<IDeviceController>
  {
    private readonly IToolBaseManagement toolBaseManagement;

    [InjectionConstructor]
    public ToolBaseManagementNameAnalyzer(IToolBaseManagement toolBaseManagement)
    {
      this.toolBaseManagement = toolBaseManagement;
    }

    public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
    {
      if (String.IsNullOrEmpty(controller.FirmwareVersion))
      {
        yield break;
      }

      // A firmware string that Version cannot parse throws here while the results are enumerated.
      if (new Version(controller.FirmwareVersion) < new Version(8, 3))
      {
        // This analyzer is not supported for firmware versions below 8.3
        yield break;
      }

      IEnumerable<IFrameTcpBaseReference> references = toolBaseManagement.GetAllTcpReferences(controller).Cast<IFrameTcpBaseReference>();
      List<IFrameTcpBaseReference> allReferences = new List<IFrameTcpBaseReference>(references);
      references = toolBaseManagement.GetAllFrameReferences(controller).Cast<IFrameTcpBaseReference>();
      allReferences.AddRange(references);

      // Each long name produces its own warning, keyed by the reference's object identifier.
      foreach (var reference in allReferences.Where(r => r.DisplayName.Length > 24))
      {
        yield return AnalyzerResult.Warning(
          this,
          String.Format("{0}#InvalidToolBaseNameLength", reference.GetObjectIdentifer()),
          String.Format(Resources.InvalidToolBaseNameLength, reference.DisplayName, controller.DisplayName),
          this.CreateSolutions(reference));
      }
    }

    /// <summary>
    /// The reference is handed to Solution together with the action, and the action reads its
    /// target from the argument o rather than from the closure.
    /// </summary>
    private Solution[] CreateSolutions(IFrameTcpBaseReference reference)
    {
      return new List<Solution>
        {
          new Solution(
            String.Format(Resources.TrimReferenceName, reference.DisplayName),
            o =>
            {
              var toolBaseReference = o as IFrameTcpBaseReference;
              // Names shorter than 24 characters stay as they are. Otherwise the first 24
              // characters are kept and trailing whitespace is removed, so a 30-character name
              // whose 24th character is a space ends up 23 characters long.
              toolBaseReference.DisplayName = toolBaseReference.DisplayName.Length < 24 ? toolBaseReference.DisplayName : toolBaseReference.DisplayName.Substring(0, 24).TrimEnd();
              return true;
            },
            reference)
        }.ToArray();
    }
  }
}
