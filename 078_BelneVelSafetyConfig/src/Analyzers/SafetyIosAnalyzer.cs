/*
 * Adds an informational result for each EtherCAT field bus node whose DTM reports a process image
 * larger than MaxIOLength bytes. This happens only on controllers whose firmware is at or below
 * the last affected version, with separate limits for VKRC and KRC types. Analyze compares
 * versions first and then walks the field bus nodes. For each node it resolves the DTM proxy
 * through the FDT container and reads the byte size from the encapsulated DTM. Message text comes
 * from a resource accessor that is created lazily.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Common;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;

namespace BelneVel.SafetyConfig.Analyzers
{
  [ExcludeFromAutomaticTest]
  public class SafetyIosAnalyzer : AnalyzerBase<IDeviceController>
  {
    #region Constants
    
    private const int MaxIOLength = 1536; // Max length of  IO for factory safety

    #endregion Constants
    #region Fields
    
    private static readonly Version MaxKRCVersionWithWrongSafety = new Version(8, 3, 17); // The safety is not correct for KRC version to this.
    private static readonly Version MaxVKRCVersionWithWrongSafety = new Version(8, 3, 10);// The safety is not correct for VKRC version to this.
    private static readonly string VKRCPrefix = "VKRC";

    private readonly ISyritiaFdtContainer fdtContainer;
    private IIndexedResourceAccessor safetyWorkVisualResources;

    #endregion Fields

    #region Constructors
    
    public SafetyIosAnalyzer(ISyritiaFdtContainer fdtContainer)
    {
      this.fdtContainer = fdtContainer;
    }

    /// <summary>
    /// Lets a ready resource accessor be supplied, which SafetyWorkVisualResources then returns
    /// instead of creating one.
    /// </summary>
    internal SafetyIosAnalyzer(ICommunicationInterface communicationInterface, IIndexedResourceAccessor indexedResource, ISyritiaFdtContainer fdtContainer)
    {
      this.safetyWorkVisualResources = indexedResource;
      this.fdtContainer = fdtContainer;
    }

    #endregion Constructors

    #region Properties
    
    private IIndexedResourceAccessor SafetyWorkVisualResources 
    {
      get
      {
        return this.safetyWorkVisualResources ?? (this.safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfigWorkVisual"));
      }
    }

    #endregion Properties

    #region Methods
    
    #region Implementation of IProjectAnalyzer
    
    public override IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyse)
    {
      // Missing firmware becomes 0.0, which is below both limits, so such controllers are always
      // inspected.
      var controllerSoftwareVersion = string.IsNullOrEmpty(objectToAnalyse.FirmwareVersion) ? new Version(0, 0) : new Version(objectToAnalyse.FirmwareVersion);

      // For KRC, firmware 8.3.17 equals the limit and is inspected, 8.3.18 is skipped, and "8.3"
      // has no build part, so Version ranks it below 8.3.17 and it is inspected.
      var versionToCompare = objectToAnalyse.ControllerType.StartsWith(SafetyIosAnalyzer.VKRCPrefix)
        ? SafetyIosAnalyzer.MaxVKRCVersionWithWrongSafety : SafetyIosAnalyzer.MaxKRCVersionWithWrongSafety;

      // Version not affected.
      if (controllerSoftwareVersion > versionToCompare)
      {
        yield break;
      }

      // Only EtherCAT nodes are inspected. An unusable DTM skips only this node, and later nodes
      // are still checked.
      foreach (var fieldBusNode in objectToAnalyse.FieldBusNodes)
      {
        // Check FSOE Node
        if (fieldBusNode.FieldBusDescription.BusCategoryValue.Equals(SafetyConfigConstants.EtherCatGuid))
        {
          // A node is skipped if its proxy is missing, has no encapsulated object, or is not a
          // Detailed DTM.
          var dtmProxy = this.fdtContainer.GetDtmProxyBySystemTag(fieldBusNode.SystemTag);
          if (dtmProxy == null || ((IProjectNode)dtmProxy).EncapsulatedObject == null || dtmProxy.DtmType != DtmType.Detailed)
          {
            continue;
          }

          var jigdtm = ((IProjectNode)dtmProxy).EncapsulatedObject as Jigfdt.Fdt100.IDtm;
          // ReSharper disable once MergeConditionalExpression
          if (jigdtm == null || jigdtm.GetParameters() == null)
          {
            continue;
          }

          // The variable is read as a uint: 1536 passes, while 1537 produces the info.
          if ((uint)jigdtm.GetVariable("ProcessImageByteSize", typeof(uint)) > SafetyIosAnalyzer.MaxIOLength)
          {
            // The message names the affected range by its limit, e.g. "VKRC 8.3.10" or "KRC
            // 8.3.17", inserted into the resource text with string.Format.
            var controllerType = objectToAnalyse.ControllerType.StartsWith(SafetyIosAnalyzer.VKRCPrefix) ? "VKRC " : "KRC ";
            var controller = controllerType + versionToCompare;
            var messageToDisplay = string.Format(this.SafetyWorkVisualResources.GetString(this, "SafetyIos_BigProcessData"), controller);

            // Each oversized node yields its own info; all of them share one id and carry no
            // fixes.
            yield return AnalyzerResult.Info(this, "SafetyIos_BigProcessData", messageToDisplay, new Solution[0]);
          }
        }
      }
    }

    #endregion Implementation of IProjectAnalyzer

    #endregion Methods
  }
}
