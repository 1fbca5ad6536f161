/*
 * Builds the CS_TUNID safety file from a device controller passed as the build item. Build checks
 * the output directory and the item type, then writes the file through RuntimeFileManager to a
 * unique path. It returns a successful BuildResult with a manifest entry under DefaultSafetyPath.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
namespace BelneVel.SafetyConfig.CodeGeneration
{
    internal class CsTunidTarget : SafetyTarget
    {
        public override IBuildResult Build([CanBeNull] object item, [CanBeNull] IPlatformModel model, string outputDirectory)
        {
            using (SCHelpers.CreateBracket("Build CS_TUNID.SAF"))
            {
                if (string.IsNullOrEmpty(outputDirectory))
                {
                    throw new ArgumentNullException(nameof(outputDirectory));
                }

                // Any item that is not an IDeviceController, null included, fails with
                // ArgumentException; the model argument is never read.
                if (!(item is IDeviceController deviceController))
                {
                    throw new ArgumentException("Invalid call of Build method", nameof(item));
                }

                var path = CreateUniqueFilePath(outputDirectory, RuntimeFileManager.CsTunidFileName);
                RuntimeFileManager.GenerateCsTunid(path, deviceController);

                var fileManifest = CreateSafetyPackageElementManifest(DefaultSafetyPath + RuntimeFileManager.CsTunidFileName);

                return new BuildResult(true, path, fileManifest);
            }
        }
    }
}
