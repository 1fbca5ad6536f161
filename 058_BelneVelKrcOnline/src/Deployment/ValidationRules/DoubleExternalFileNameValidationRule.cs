/*
 * Finds external files within each controller that share an ActionParameter, compared
 * case-insensitively, and gathers them into groups. Each group becomes one conflict. The conflict
 * offers one resolution per file, and every resolution removes its file through a single command
 * built from the object store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class DoubleExternalFileNameValidationRule : IValidationRule
    {
        private readonly RemoveExternalFileCommand removeExternalFileCommand;

        public DoubleExternalFileNameValidationRule(Syritia.ObjectStore.IObjectStore objectStore)
        {
            removeExternalFileCommand = new RemoveExternalFileCommand(objectStore); 
        }

        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            // Each inner list is one group of same-named files. The lists are compared with
            // Except, which uses the files' default equality.
            var externalFileAlreadyExisting = new List<List<IExternalFile>>();

            foreach (var keyValuePair in matchedController)
            {
                var externalFilesInController = keyValuePair.Key.ExternalFiles;

                // Files whose ActionParameter starts with "FileHistory" never start a group. The
                // query below can still pull them into another file's group.
                foreach (var file in externalFilesInController.Where(file => !file.Manifest.ActionParameter.StartsWith("FileHistory", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Only files of the same controller are compared, so equal names on different
                    // controllers never conflict.
                    var sameFileNameFiles = externalFilesInController.Except(new[] { file }).Where(f => f.Manifest.ActionParameter.Equals(file.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase)).ToList();

                    if (sameFileNameFiles.Any())
                    {
                        // A group is recorded only if it holds a file not already in an earlier
                        // group. For example, with same-named A, B and C, visiting A records [B,
                        // C, A]. Visiting B then gives [A, C], which are both already recorded, so
                        // it is skipped.
                        if (sameFileNameFiles.Except(externalFileAlreadyExisting.SelectMany(conflict => conflict)).Any())
                            externalFileAlreadyExisting.Add(sameFileNameFiles.Concat(new[] { file }).ToList());
                    }
                }
            }
            return externalFileAlreadyExisting.Select(BuildConflict).ToList();
        }

        private DeploymentConflict BuildConflict(List<IExternalFile> entry)
        {
            var result = new DeploymentConflict("File double", "The following files aren't unique:" + Environment.NewLine + string.Join(Environment.NewLine, entry.Select(c => c.Manifest.ActionParameter).ToList()), ConflictType.DoubleExternalFile);

            foreach (var file in entry)
            {
                // Each file gets its own deletion choice, so the user can keep any one of the
                // doubles.
                result.AddResolution(new Resolution("Delete file " + file.Manifest.ActionParameter, file.Manifest.ActionParameter + " will be removed from the controller.", file, removeExternalFileCommand));
            }

            return result;
        }

        private class Resolution : DeploymentConflictResolution
        {
            private readonly IExternalFile externalFile;
            private readonly RemoveExternalFileCommand removeExternalFileCommand;

            public Resolution(string title, string description, IExternalFile externalFile, RemoveExternalFileCommand removeExternalFileCommand) : base(title, description)
            {
                this.removeExternalFileCommand = removeExternalFileCommand;
                this.externalFile = externalFile;
            }

            public override void ResolveOverride()
            {
                // This runs only when this resolution is chosen, and it removes just this one
                // file.
                removeExternalFileCommand.Execute(externalFile);
            }
        }
    }
}
