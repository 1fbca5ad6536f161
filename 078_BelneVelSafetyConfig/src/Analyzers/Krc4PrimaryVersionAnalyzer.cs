/*
 * Flags a controller that an IKrc4PrimaryControllerMatch judges not to fit its KRC4 primary
 * configuration, and offers one fix: delete the FSoE field bus node the matcher returns, together
 * with its DTM in the FDT container. Analyze asks the matcher, then picks one of two resource keys
 * from the firmware's minor version, and GetSolutions attaches the removal fix.
 */
using Syritia.Fdt.Container;
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.Attributes;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.SafetyConfig.Common.BusConfiguration;

namespace BelneVel.SafetyConfig.Analyzers
{
  [ExcludeFromAutomaticTest]
  public class Krc4PrimaryVersionAnalyzer : AnalyzerBase<IDeviceController>
  {
    #region Fields
    
    private readonly ISyritiaFdtContainer fdtContainer;
    private readonly IKrc4PrimaryControllerMatch krc4PrimaryControllerMatch;

    private IIndexedResourceAccessor safetyWorkVisualResources;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Uses the default matcher and leaves the resource accessor to be created on first use.
    /// </summary>
    public Krc4PrimaryVersionAnalyzer(ISyritiaFdtContainer fdtContainer)
    {
      this.fdtContainer = fdtContainer; 
      krc4PrimaryControllerMatch = new Krc4PrimaryControllerMatch();
    }

    /// <summary>
    /// Lets every collaborator be supplied, including a ready resource accessor that
    /// SafetyResources then returns instead of creating its own.
    /// </summary>
    internal Krc4PrimaryVersionAnalyzer(IKrc4PrimaryControllerMatch krc4PrimaryControllerMatch, IIndexedResourceAccessor indexedResourceAccessor, ISyritiaFdtContainer fdtContainer)
    {
      this.krc4PrimaryControllerMatch = krc4PrimaryControllerMatch;
      this.safetyWorkVisualResources = indexedResourceAccessor;
      this.fdtContainer = fdtContainer;
    }

    #endregion Constructors

    #region Properties
    
    private IIndexedResourceAccessor SafetyResources 
    {
      get
      {
        // Reads from the SafetyConfig resource scope, not the SafetyConfigWorkVisual scope that
        // the other analyzers use.
        return this.safetyWorkVisualResources ?? (this.safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfig"));
      }
    }

    #endregion Properties

    #region Methods
    
    #region Implementation of IProjectAnalyzer

    public override IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyse)
    {
      // Check KRC4 Primary configuration
      IFieldBusNode fsoeFieldBusNode;
      if (!krc4PrimaryControllerMatch.Krc4PrimaryMatchesController(objectToAnalyse, out fsoeFieldBusNode))
      {
        string message = "Error_InvalidKRC4PrimaryConfiguration";
        string translatedMessage = SafetyResources.GetString(this, message);
        // Firmware 8.4 keeps the configuration message; 8.3 or 8.5 has a minor version other than
        // 4 and switches to the safety interface message.
        var controllerVersion = new Version(objectToAnalyse.FirmwareVersion);

        if (controllerVersion.Minor != 4)
        {
          message = "Error_InvalidKRC4PrimarySafetyInterface";
          translatedMessage = SafetyResources.GetString(this, message);
        }

        // The resource key also serves as the result id, so the id shows which of the two messages
        // was chosen.
        yield return AnalyzerResult.Error(this, message, translatedMessage, GetSolutions(fsoeFieldBusNode)); 
      } 
    }

    #endregion Implementation of IProjectAnalyzer
    
    private bool RemoveKrc4Primary(object arg)
    {
      // Starts true, so an argument that is not an IFieldBusNode, or a node with no DTM proxy,
      // counts as success.
      bool isSuccessfullyRemoved = true;
      var fsoeMaster = arg as IFieldBusNode;
      if (fsoeMaster != null)
      {
        using (var transactionHandler = new OsTrans(fsoeMaster))
        {
          fsoeMaster.Remove();

          var dtmProxy = fdtContainer.GetDtmProxyBySystemTag(fsoeMaster.SystemTag);
          if (dtmProxy != null)
          {
            // Only the container removal decides the result, and EndUpdate still runs when it
            // returns false.
            isSuccessfullyRemoved = this.fdtContainer.RemoveChild(dtmProxy);
          }

          transactionHandler.EndUpdate();
        }
      }

      return isSuccessfullyRemoved;
    }

    private IEnumerable<Solution> GetSolutions(IFieldBusNode fsoeFieldBusNode)
    {
      yield return new Solution(this.SafetyResources.GetString(this, "RemoveKRC4Primary"), RemoveKrc4Primary, fsoeFieldBusNode); 
    }

    #endregion Methods
  }
}
