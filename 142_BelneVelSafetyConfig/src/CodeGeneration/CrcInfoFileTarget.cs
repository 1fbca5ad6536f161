/*
 * Exports the safety configuration checksum file for the build's target device through a mediator
 * created by the injected factory, placing it at a unique path in the output directory together
 * with its deployment manifest.
 */
using System;

using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using SC = BelneVel.SafetyConfig;

namespace BelneVel.SafetyConfig.CodeGeneration
{
  /// <summary>
  /// Export processor for safety configuration via code generation mechanism.
  /// </summary>
  [ExcludeFromAutomaticTest]
  internal class CrcInfoFileTarget : SafetyTarget
  {
    #region fields
    /// <summary>
    /// Required for every build; the constructor rejects null.
    /// </summary>
    private readonly IDataModelFactory dataModelFactory;
    #endregion

    #region construction
    /// <summary>Constructor.</summary>
    public CrcInfoFileTarget(IDataModelFactory dataModelFactory)
    {
      if (dataModelFactory == null)
        throw new ArgumentNullException("dataModelFactory");

      this.dataModelFactory = dataModelFactory;
    }
    #endregion

    #region SafetyTarget implementation

    /// <summary>
    /// See base class interface.
    /// </summary>
    /// <param name="item">See base class interface.</param>
    /// <param name="model">See base class interface.</param>
    /// <param name="outputDirectory">See base class interface.</param>
    public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
    {
      using (SCHelpers.CreateBracket("Build SCTLCRC.XML (CrcInfoFileTarget)"))
      {
        string crcInfoFilePath = CreateUniqueFilePath(outputDirectory, RuntimeFileManager.CrcInfoFileName);
        ExternalFileManifest deployDesc = CreateSafetyPackageElementManifest(DefaultSafetyPath +
          RuntimeFileManager.CrcInfoFileName);

        // The mediator must load the safety configuration data before it can export the checksums,
        // and it is disposed as soon as the export ends.
        using (ISafetyConfigMediator mediator = dataModelFactory.CreateMediator(model.Profile.TargetDevice))
        {
          mediator.LoadSafetyConfigData();
          mediator.ExportChecksumFile(crcInfoFilePath);
        }

        // Success is always reported here; failures from the mediator propagate as exceptions
        // instead of producing an unsuccessful result.
        return new BuildResult(true, crcInfoFilePath, deployDesc);
      }
    }
    #endregion
    
  }
}
