/*
 * Rewrites the element type on external file manifests for each controller/platform-model pair
 * held in the shared BuildContext: a manifest whose action parameter maps to WorkingAreaFilter
 * gets its ElementType set to KcWorkingArea. Its weight of zero means it adds only one unit to the
 * factory's step count.
 */
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.DeploymentPackage;
using BelneVel.CodeGeneration.Properties;

namespace BelneVel.CodeGeneration
{
    class AuthorizationStep : IBuildStep
    {
        public int PrecentualWeight
        {
            get { return 0; }
        }

        public BuildContext Context { get; set; }

        public string Title
        {
            get
            {
                return Resources.AuthorizationTitle;
            }
        }
        
        public string Message
        {
            get
            {
                return Resources.AuthorizationMessage;
            }
        }

        public void Run(IBuildRun buildRun)
        {
            foreach (var controllerPlatformModelPair in Context.Pairs<IDeviceController, IPlatformModel>())
            {
                var externalFiles = controllerPlatformModelPair.Key.ExternalFiles;

                foreach (var externalFile in externalFiles)
                {
                    var elementType = KrcTargetHelper.GetElementType(externalFile.Manifest.ActionParameter);
                    
                    if (elementType == KrcElementType.WorkingAreaFilter)
                    {
                        // The change is made on a clone that then replaces the file's manifest, so
                        // the manifest object assigned before keeps its old element type.
                        var manifest = (ExternalFileManifest)externalFile.Manifest.Clone();

                        manifest.ElementType = KrcElementType.KcWorkingArea.ToString();

                        externalFile.Manifest = manifest;
                    }
                }
            }
        }
    }
}
