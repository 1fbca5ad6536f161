/*
 * Declares a directory node that extends IOptionPackageItem with child directory and file lists.
 * It adds operations to create, add, delete, clear and look up items by relative path. Directories
 * and Files are concrete List instances behind getters.
 */
using System.Collections.Generic;
using Syritia.Components;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IOptionPackageDirectory : IOptionPackageItem
    {
        List<IOptionPackageDirectory> Directories { get; }

        List<IOptionPackageFile> Files { get; }

        IOptionPackageDirectory CreateSubDirectory();

        IOptionPackageDirectory CreateTemplateDirectory();

        IOptionPackageDirectory CreateSubDirectory(string newDirectoryName);

        bool TryAddExistingDirectory(string sourceDir, ICollection<ErrorMessage> errors,
            out IOptionPackageDirectory optionPackageDirectory);

        /// <summary>
        /// The progress variant passes progressStep by ref, so the caller's step count carries on
        /// across calls. Like the other overload, it returns success as a bool, collects errors and
        /// hands out the directory through out.
        /// </summary>
        bool TryAddExistingDirectory(string sourceDir, IProgress progress, ref int progressStep, ICollection<ErrorMessage> errors,
            out IOptionPackageDirectory optionPackageDirectory);

        IOptionPackageFile AddExistingFile(string fileName);

        void AddFile();

        void Delete();

        IEnumerable<IOptionPackageDirectory> GetAllDirectories();

        void Clear();

        IOptionPackageDirectory GetFolderByRelativePath(string relativePath);

        IOptionPackageFile GetFileByPathOnDisk(string relativePath);

        bool RelativeFolderPathExists(string relativePath);
    }
}
