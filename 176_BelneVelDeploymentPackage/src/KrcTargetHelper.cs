using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Builds the manifests that tell the controller what to do with a package element.
    /// </summary>
    public static class KrcTargetHelper
    {
        public static ExternalFileManifest GetElementManifest(KrcElementType elementType, string actionParameter, Action action)
        {
            return new ExternalFileManifest(elementType.ToString(), action.ToString(), actionParameter, null, null, null);
        }
    }
}
