/*
 * Builds the CS_SCID safety file. The view model given to the constructor supplies the content.
 * Build writes the file through RuntimeFileManager to a unique path in the output directory. It
 * returns a successful BuildResult carrying that path and a manifest entry under
 * DefaultSafetyPath. The item and model arguments are never read.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
namespace BelneVel.SafetyConfig.CodeGeneration
{
    internal class CsScidTarget : SafetyTarget
    {
        private ISafetyConfigBaseVM ViewModel { get; }

        public CsScidTarget(ISafetyConfigBaseVM viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            this.ViewModel = viewModel;
        }

        public override IBuildResult Build([CanBeNull] object item, [CanBeNull] IPlatformModel model, string outputDirectory)
        {
            using (SCHelpers.CreateBracket("Build CS_SCID.SAF "))
            {
                // An empty string is rejected the same way as null, both with
                // ArgumentNullException.
                if (string.IsNullOrEmpty(outputDirectory))
                {
                    throw new ArgumentNullException(nameof(outputDirectory));
                }

                var path = CreateUniqueFilePath(outputDirectory, RuntimeFileManager.CsScIdFileName);
                RuntimeFileManager.GenerateCsScIdFile(path, this.ViewModel);

                var fileManifest = CreateSafetyPackageElementManifest(DefaultSafetyPath + RuntimeFileManager.CsScIdFileName);

                return new BuildResult(true, path, fileManifest);
            }
        }
    }
}
