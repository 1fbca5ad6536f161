/*
 * Produces the CRC container file once the three safety files it covers appear among the model's
 * earlier build results. Build scans those results by the deployment target in each
 * ActionParameter. If any of the three files is missing, it returns an unsuccessful result without
 * writing anything; otherwise SctlCrcFileManager generates the container from the files in the
 * output directory.
 */
using System;

using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafeDevSaf;
using BelneVel.SafetyConfig.Common.SctlCrcImg;
using SC = BelneVel.SafetyConfig;

namespace BelneVel.SafetyConfig.CodeGeneration
{
  /// <summary>See base class interface.</summary>
  internal class CrcFileTarget : SafetyTarget
  {
    #region SafetyTarget implementation

    /// <summary>
    /// See base class interface.
    /// </summary>
    /// <param name="item">See base class interface.</param>
    /// <param name="model">See base class interface.</param>
    /// <param name="outputDirectory">See base class interface.</param>
    public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
    {
      using (SCHelpers.CreateBracket("Build SCTLCRC.IMG (CrcFileTarget)"))
      {
        string sctlInfoFileFullPath = null;
        string safeDevFileFullPath = null;
        string sctlParaFileFullPath = null;

        // Matching is a case-insensitive suffix test on the deployment target; results without a
        // description or action parameter are skipped, and a later match for the same file
        // replaces an earlier one.
        foreach (IBuildResult buildResult in model.BuildResults)
        {
          ExternalFileManifest deploymentDescription = buildResult.DeploymentDescription;
          if (deploymentDescription == null || deploymentDescription.ActionParameter == null)
            continue;

          string actionParameter = deploymentDescription.ActionParameter;
          if (actionParameter.EndsWith(DefaultSafetyPath + 
            RuntimeFileManager.SCtlInfoFileName, StringComparison.OrdinalIgnoreCase))
          {
            sctlInfoFileFullPath = buildResult.TargetPath;
          }
          else if (actionParameter.EndsWith(DefaultSafetyPath + 
            SafeDevSafFileManager.SafeDevFileName, StringComparison.OrdinalIgnoreCase))
          {
            safeDevFileFullPath = buildResult.TargetPath;
          }
          else if (actionParameter.EndsWith(
            "Config:\\User\\Common\\SCTLPARA.SAF", StringComparison.OrdinalIgnoreCase))
          {
            sctlParaFileFullPath = buildResult.TargetPath;
          }
        }

        // Path and manifest are created before the check, so even a skipped build reports where
        // the container would be placed.
        string targetPath = CreateUniqueFilePath(outputDirectory, SctlCrcFileManager.CrcFileName);
        ExternalFileManifest deployDesc = CreateSafetyPackageElementManifest(DefaultSafetyPath + 
          SctlCrcFileManager.CrcFileName);

        // Only the presence of the three paths is checked; GenerateCrcFile is given the output
        // directory, not these paths.
        if (string.IsNullOrEmpty(sctlInfoFileFullPath)
          || string.IsNullOrEmpty(safeDevFileFullPath)
          || string.IsNullOrEmpty(sctlParaFileFullPath))
        {
          // Skip this. 
          return new BuildResult(false, targetPath, deployDesc);
        }

        SctlCrcFileManager.GenerateCrcFile(targetPath, outputDirectory);

        return new BuildResult(true, targetPath, deployDesc);
      }
    }

    /// <summary>
    /// Holds no resources, so there is nothing to release.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
    }
    #endregion

    
  }
}
