using System.Runtime.Serialization;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.Implementation
{
    /// <summary>
    /// The manifest stored with each package entry: what kind of element it is and what the
    /// controller does with it.
    /// </summary>
    [DataContract(Namespace = "BelneVel.DeploymentPackage")]
    public class PackageElementManifest
    {
        public PackageElementManifest(ExternalFileManifest manifest)
        {
            ElementType = manifest.ElementType;
            Action = manifest.Action;
            ActionParameter = manifest.ActionParameter;
        }

        [DataMember]
        public string ElementType { get; private set; }

        [DataMember]
        public string Action { get; private set; }

        [DataMember]
        public string ActionParameter { get; private set; }
    }
}
