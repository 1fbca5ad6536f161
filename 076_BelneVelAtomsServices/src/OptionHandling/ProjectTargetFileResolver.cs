using System;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using System.IO;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// The target file name resolver that belongs to a project (canonical target drives).
    /// </summary>
    internal class ProjectTargetFileResolver : TargetFileResolver
    {
        private readonly string workingDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectTargetFileResolver"/> class.
        /// </summary>
        /// <param name="workingDirectory">The working directory.</param>
        internal ProjectTargetFileResolver(string workingDirectory)
        {
            // The error is reported as ArgumentNullException for both null and empty input.
            if (string.IsNullOrEmpty(workingDirectory))
            {
                throw new ArgumentNullException("workingDirectory");
            }

            this.workingDirectory = workingDirectory;
        }

        /// <summary>
        /// Gets the absolute path of the target file.
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        /// <returns>The target file's absolute file path.</returns>
        public override string ResolveAbsolutePath([NotNull] string targetFile)
        {
            if (targetFile == null)
            {
                throw new ArgumentNullException("targetFile");
            }

            // Only the empty string reaches this check, since null is rejected above.
            if (string.IsNullOrEmpty(targetFile))
            {
                throw new ArgumentException("The target file is not set.");
            }

            var relativeFilePath = GetResolvedRelativeTargetFilePath(targetFile);
            // Example: working directory "P:\Proj" and "KRC:\R1\a.src" give
            // "P:\Proj\KRC\R1\a.src".
            return Path.Combine(workingDirectory, relativeFilePath);
        }

        /// <summary>
        /// Gets the external file path based on an absolute file path. Needed when copying a project and
        /// changing the directory.
        /// </summary>
        /// <param name="absoluteFilePath">The target file's absolute file path.</param>
        /// <returns>The target file's external file path.</returns>
        /// <exception cref="ArgumentException">The absolute file path is empty.</exception>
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

            // The working directory is removed wherever it occurs, and the comparison is
            // case-sensitive. With "P:\Proj", "P:\Proj\KRC\R1\a.src" becomes "\KRC\R1\a.src" and
            // then "KRC:\R1\a.src". A path outside the directory keeps its own drive prefix and is
            // not mapped.
            return GetExternalFilePath(absoluteFilePath.Replace(workingDirectory, string.Empty));
        }

    }
}
