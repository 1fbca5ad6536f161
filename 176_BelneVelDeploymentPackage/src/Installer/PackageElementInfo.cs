/*
 * Wraps one element's manifest together with the file container it came from, its position and
 * external file attributes. The constructor chain requires a non-null manifest and otherwise
 * defaults to no container names, index 0 and ExternalFileAttribute.None. FileContainerName and
 * ExternalFileAttributes can still be changed inside the assembly after construction.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.Installer
{
    using System.Diagnostics;

    [DebuggerDisplay("{" + nameof(Manifest) + "}")]
    public class PackageElementInfo {
        public PackageElementInfo(ExternalFileManifest manifest, string fileContainerName, string fileContainerDisplayName, int elementIndex, ExternalFileAttribute externalFileAttributes) {
            if (manifest == null) {
                throw new System.ArgumentNullException(nameof(manifest));
            }
            this.Manifest = manifest;
            this.FileContainerName = fileContainerName;
            this.FileContainerDisplayName = fileContainerDisplayName;
            this.ExternalFileAttributes = externalFileAttributes;
			this.ElementIndex = elementIndex;
		}

        public PackageElementInfo(ExternalFileManifest manifest, int elementIndex) : this(manifest, null, null, elementIndex, ExternalFileAttribute.None) {
        }

        public PackageElementInfo(ExternalFileManifest manifest) : this(manifest, 0) {
        }

        public PackageElementInfo(ExternalFileManifest manifest, string fileContainerName, string fileContainerDisplayName, int elementIndex = 0) : this(manifest, fileContainerName, fileContainerDisplayName, elementIndex, ExternalFileAttribute.None) {
        }

        public bool AlwaysOverrideFileAttributes { get; set; }

        public int ElementIndex {  get; private set; }

        public ExternalFileAttribute ExternalFileAttributes {  get; internal set; }

        public string FileContainerDisplayName { get; private set; }

        public string FileContainerName { get; internal set; }

        public ExternalFileManifest Manifest { get; private set; }
    }
}
