/*
 * Generates the controller's info file during a safety build. It finds the safety configuration
 * version that matches the target device's firmware, writes that version into a uniquely named
 * file in the output directory, and returns the file together with a manifest entry.
 */
using System;
using BelneVel.CodeGeneration;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Builds SCTLINFO.SAF, which tells the controller the version of the safety configuration
    /// that belongs to its firmware.
    /// </summary>
    internal class SafetyConfigInfoTarget : SafetyTarget
    {
        public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            using (SCHelpers.CreateBracket("Build SCTLINFO.SAF (SafetyConfigInfoTarget)"))
            {
                string path = CreateUniqueFilePath(outputDirectory, RuntimeFileManager.SCtlInfoFileName);
                // The firmware version string must parse as a System.Version; a malformed or null
                // string makes the Version constructor throw before any file is written.
                var version = RuntimeFileManager.GetSafetyConfigVersionForCurrentFirmware(
                    null, new Version(model.Profile.TargetDevice.FirmwareVersion), new SafetyConfigAssemblyVersionProvider());
                RuntimeFileManager.GenerateSCtrlInfoFile(path, version);

                // The manifest entry uses the fixed file name under DefaultSafetyPath, while the
                // result's path argument is the local path that was actually written.
                return new BuildResult(true, path, CreateSafetyPackageElementManifest(DefaultSafetyPath + RuntimeFileManager.SCtlInfoFileName));
            }
        }
    }
}
