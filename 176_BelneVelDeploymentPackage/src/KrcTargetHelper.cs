using System;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.Installer;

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

        public static ExternalFileManifest GetElementManifest(KrcElementType elementType, string actionParameter, Action action, Action preAction, Action postAction, ExternalFileAdditionType additionType)
        {
            return new ExternalFileManifest(elementType.ToString(), action.ToString(), actionParameter, preAction.ToString(), postAction.ToString(), null, additionType);
        }

        /// <summary>
        /// The element kind of a controller file from its target path: Config:\ and ProConOs:\ paths by their symbol,
        /// machine data by its Mada folder, KRL modules by extension, a working area filter by its name; else a plain file.
        /// </summary>
        public static KrcElementType GetElementType(string targetPath)
        {
            if (string.IsNullOrEmpty(targetPath))
            {
                return KrcElementType.None;
            }

            if (FilePackageElementHandler.IsConfigPath(targetPath))
            {
                return KrcElementType.Config;
            }

            if (FilePackageElementHandler.IsProConOsPath(targetPath))
            {
                return KrcElementType.ProConOs;
            }

            if (targetPath.IndexOf("\\Mada\\", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return KrcElementType.Mada;
            }

            if (Path.GetFileNameWithoutExtension(targetPath).IndexOf("WorkingAreaFilter", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return KrcElementType.WorkingAreaFilter;
            }

            var extension = Path.GetExtension(targetPath);
            return ".src".Equals(extension, StringComparison.OrdinalIgnoreCase) || ".dat".Equals(extension, StringComparison.OrdinalIgnoreCase) || ".sub".Equals(extension, StringComparison.OrdinalIgnoreCase)
                ? KrcElementType.Krl
                : KrcElementType.File;
        }

        /// <summary>
        /// The element kind of a file named fileName at targetPath (a folder or the file's full path).
        /// </summary>
        public static bool IsKrlElementType(string fileName)
        {
            return GetElementType(fileName) == KrcElementType.Krl;
        }

        /// <summary>
        /// True for a file of the soft PLC (ProConOs): a path on its drive symbol, or its boot project (.pro).
        /// </summary>
        public static bool IsProconosElementType(string fileName)
        {
            return GetElementType(fileName) == KrcElementType.ProConOs
                || ".pro".Equals(Path.GetExtension(fileName ?? string.Empty), StringComparison.OrdinalIgnoreCase);
        }

        public static KrcElementType GetElementType(string targetPath, string fileName)
        {
            return GetElementType(string.IsNullOrEmpty(fileName) || (targetPath ?? string.Empty).EndsWith(fileName, StringComparison.OrdinalIgnoreCase) ? targetPath : Path.Combine(targetPath ?? string.Empty, fileName));
        }
    }
}
