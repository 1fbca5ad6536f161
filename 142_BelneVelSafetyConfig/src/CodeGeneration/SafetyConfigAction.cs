using System;
using System.IO;
using BelneVel.Contracts.Deployment;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Installs one safety configuration file (*.SAF) of a package on the controller. A file counts
    /// as modified when its content after the common file header differs from the installed one.
    /// </summary>
    public abstract class SafetyConfigAction : CopyAction
    {
        protected SafetyConfigAction(PackageElementInfo elementInfo, int sequence)
            : base(elementInfo, sequence)
        {
        }

        /// <summary>
        /// The path of the installed file.
        /// </summary>
        public string TargetPath { get; protected set; }

        /// <summary>
        /// Makes two spellings of a controller path comparable: one separator, no surrounding
        /// blanks, upper case.
        /// </summary>
        public static string NormalizePath(string path)
        {
            return path?.Trim().Replace('/', '\\').ToUpperInvariant();
        }

        /// <summary>
        /// Sets Modification by comparing the package file with the installed one, ignoring the
        /// common header (it holds the time stamp of the build).
        /// </summary>
        protected void InitializeActionForCommonSafetyHeader(IInstallationSession environment)
        {
            if (!File.Exists(this.TargetPath))
            {
                this.Modification = ModificationType.NewlyInstalled;
                return;
            }

            FileInfo source = this.GetSourceFile(environment);
            this.Modification = ContentHash(source.FullName) == ContentHash(this.TargetPath)
                ? ModificationType.NoModification
                : ModificationType.AnotherVersionInstalled;
        }

        /// <summary>
        /// Keeps the installed file as "&lt;file&gt;.old" so that the previous configuration can be
        /// compared with the new one.
        /// </summary>
        protected void PreserveSafetyConfigForDiff()
        {
            if (this.ElementExists(this.ElementPath))
            {
                File.Copy(this.ElementPath, this.ElementPath + ".old", true);
                File.SetAttributes(this.ElementPath + ".old", FileAttributes.Normal);
            }
        }

        private static string ContentHash(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                stream.Seek(Math.Min(RuntimeFileManager.CommonFileHeaderSize, stream.Length), SeekOrigin.Begin);
                return GetMd5Hash(stream);
            }
        }
    }
}
