/*
 * Package element info that also keeps the path of the element's source file. It can point the
 * manifest's action parameter at a target folder under that file's name. For example, source
 * C:\pkg\a.xml with target D:\cfg gives D:\cfg\a.xml.
 */
using BelneVel.Atoms.Device;
using System.IO;

namespace BelneVel.DeploymentPackage.Installer
{
    public class FileElementInfo : PackageElementInfo
    {
        public FileElementInfo(ExternalFileManifest manifest, string fileContainerName, string fileContainerDisplayName, int elementIndex, string sourceFilePath)
            : base(manifest, fileContainerName, fileContainerDisplayName, elementIndex)
        {
            SourceFilePath = sourceFilePath;
        }

        public FileElementInfo(ExternalFileManifest manifest, int elementIndex, string sourceFilePath)
            : this(manifest, null, null, elementIndex, sourceFilePath)
        {
        }

        public string SourceFilePath { get; private set; }

        public void ApplyTargetPath(string targetDirectory)
        {
            // Only the file name is used, and FileInfo does not need the file to exist to give it.
            var elementInfo = new FileInfo(SourceFilePath);
            Manifest.ActionParameter = Path.Combine(targetDirectory, elementInfo.Name);
        }
    }
}
