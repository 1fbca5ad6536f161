using System;
using System.IO;
using BelneVel.AtomsServices.OptionHandling;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Implementation of <see cref="ITargetFileResolver"/> for the Controller.
    /// </summary>
    internal class ControllerTargetFileResolver : TargetFileResolver
    {
        private readonly string krcDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerTargetFileResolver"/> class.
        /// </summary>
        /// <param name="krcDirectory">The KRC directory path.</param>
        internal ControllerTargetFileResolver(string krcDirectory)
        {
            if (krcDirectory == null)
            {
                throw new ArgumentNullException("krcDirectory");
            }

            if (string.IsNullOrEmpty(krcDirectory))
            {
                throw new ArgumentException("krcDirectory");
            }

            this.krcDirectory = krcDirectory;
        }

        /// <summary>
        /// Resolves an absolute file path for a target file, which might be configured to be on the KRC header.
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        /// <returns> File path of the target file to be copied to. </returns>
        /// <exception cref="ArgumentNullException">If target file is null.</exception>
        /// <exception cref="ArgumentException">If target file is not set or empty.</exception>
        public override string ResolveAbsolutePath(string targetFile)
        {
            if (targetFile == null)
            {
                throw new ArgumentNullException("targetFile");
            }

            if (string.IsNullOrEmpty(targetFile))
            {
                throw new ArgumentException("The target file is not set.");
            }

            // Forward slashes are normalized first so "KRC:/R1/x.src" matches the prefix checks
            // below.
            targetFile = targetFile.Replace("/", "\\");

            // Drive-style prefixes are replaced by a folder, e.g. "KRC:\R1\a.src" becomes
            // krcDirectory\Roboter\Krc\R1\a.src.
            if (targetFile.StartsWith(@"KRC:\", System.StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(Path.Combine(krcDirectory, @"Roboter\Krc"), targetFile.Substring(@"KRC:\".Length));
            }

            if (targetFile.StartsWith(@"Config:\", System.StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(Path.Combine(krcDirectory, @"Roboter\Config"), targetFile.Substring(@"Config:\".Length));
            }

            // Relative "Config\" and "Krc\" paths keep their first segment and are rooted under
            // krcDirectory\Roboter.
            if (targetFile.StartsWith(@"Config\", System.StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(Path.Combine(krcDirectory, "Roboter"), targetFile);
            }

            if (targetFile.StartsWith(@"Krc\", System.StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(Path.Combine(krcDirectory, "Roboter"), targetFile);
            }

            // Paths without a known prefix are returned unchanged, whether absolute or not.
            return targetFile;
        }

        /// <summary>
        /// Resolves an absolute target file path to a external target file path. Windows header files are mapped to Windows directories.
        /// </summary>
        /// <param name="absoluteFilePath">The absolute target file path.</param>
        /// <returns>External path for target file</returns>
        /// <exception cref="ArgumentNullException">If absoluteFilePath is null.</exception>
        /// <exception cref="ArgumentException">If absoluteFilePath is not set or empty.</exception>
        public override string ResolveExternalFilePath(string absoluteFilePath)
        {
            if (absoluteFilePath == null)
            {
                throw new ArgumentNullException("absoluteFilePath");
            }

            if (string.IsNullOrEmpty(absoluteFilePath))
            {
                throw new ArgumentException("The absolute file path is not set.");
            }

            return GetExternalFilePath(PrepareAsRelativePathIfNeeded(absoluteFilePath));
        }

        /// <summary>
        /// Paths under one of the internal Roboter drive folders lose the krcDirectory\Roboter
        /// part, e.g. krcDirectory\Roboter\KRC\a.src becomes \KRC\a.src; other paths pass through.
        /// </summary>
        private string PrepareAsRelativePathIfNeeded(string absoluteFilePath)
        {
            string[] internalDrives = { "Roboter\\Config", "Roboter\\KRC", @"Roboter\C", @"Roboter\D" };

            foreach (string drive in internalDrives)
            {
                if (absoluteFilePath.StartsWith(Path.Combine(krcDirectory, drive), System.StringComparison.OrdinalIgnoreCase))
                {
                    // Replace removes every occurrence of the prefix, not only the leading one.
                    return absoluteFilePath.Replace(Path.Combine(krcDirectory, "Roboter"), string.Empty);
                }
            }

            return absoluteFilePath;
        }
    }
}
