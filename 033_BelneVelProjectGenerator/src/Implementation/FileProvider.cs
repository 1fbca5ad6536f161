/*
 * Lists every file under a directory, including all subdirectories. The two overloads differ only
 * in whether an empty or missing directory counts as an error.
 */
using System;
using System.Collections.Generic;
using System.IO;

using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.ProjectGenerator.Implementation
{
    public class FileProvider : LightWeightService, IFileProvider
    {
        public FileProvider(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        #region Implementation of IFileProvider

        public IEnumerable<string> GetAllFilePaths(string directoryPath)
        {
            return GetAllFilePaths(directoryPath, false);
        }

        public IEnumerable<string> GetAllFilePaths(string directoryPath, bool filesExpected)
        {
            // A missing directory, including a null or empty path, makes Directory.Exists return
            // false rather than throw.
            if (Directory.Exists(directoryPath))
            {
                // The returned paths are prefixed with directoryPath and come in whatever order
                // the file system returns them.
                var files = new List<string>(Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories));

                // An existing but empty tree is an error only when files are expected; otherwise
                // the empty list is returned.
                if (files.Count == 0 && filesExpected)
                {
                    throw MessageHelper.CreateException(
                        ExceptionSource.InputReader,
                        ProjectGeneratorErrorCode.ExternalFilesNotFound,
                        directoryPath);
                }
                return files;
            }

            if (filesExpected)
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.InputReader,
                    ProjectGeneratorErrorCode.ExternalFilePathNotFound,
                    directoryPath);
            }

            // Without filesExpected, a missing directory yields an empty list, the same result as
            // an empty one.
            return new List<string>(0);
        }

        #endregion
    }
}
