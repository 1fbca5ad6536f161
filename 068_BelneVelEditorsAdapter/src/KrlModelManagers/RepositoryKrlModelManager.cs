#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

#endregion

namespace BelneVel.EditorsAdapter.KrlModelManagers
{
    /// <summary>
    ///     The KRL models of the controller files below the repositories' root folder (the file system side of the
    ///     <see cref="CombinedKrlModelManager" />): each repository (a folder directly below the root) gets one model of
    ///     all its program files, created when a file of it is first asked for and read from the files themselves
    ///     unless an open editor registered itself as the file's source.
    /// </summary>
    public class RepositoryKrlModelManager : KrlModelManager<string>
    {
        private readonly string root;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RepositoryKrlModelManager" /> class.
        /// </summary>
        /// <param name="repositoriesRoot">The folder that holds the repositories.</param>
        public RepositoryKrlModelManager(string repositoriesRoot)
        {
            if (repositoriesRoot == null)
            {
                throw new ArgumentNullException(nameof(repositoriesRoot));
            }

            this.root = Path.GetFullPath(repositoriesRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <inheritdoc />
        protected override IKrlSource CreateDefaultSource(string filePath)
        {
            return File.Exists(filePath) ? new RepositoryFileSource(filePath) : null;
        }

        /// <inheritdoc />
        protected override KrlModel CreateKrlModel(string owner, string filePath)
        {
            return KrlModel.ForKrlModelManager(this).WithRootPath(owner).WithDefaultSystemModulesProvider().Build();
        }

        /// <inheritdoc />
        protected override LazyModel CreateLazyModel(string owner, KrlModel krlModel)
        {
            return new LazyModel(krlModel, this) { Name = Path.GetFileName(owner), Path = owner };
        }

        /// <inheritdoc />
        protected override IEnumerable<string> GetInitialFilePaths(string owner)
        {
            return Directory.Exists(owner)
                ? Directory.GetFiles(owner, "*.*", SearchOption.AllDirectories).Where(f => f.IsKrlFile()).ToArray()
                : new string[0];
        }

        /// <summary>
        ///     The repository folder holding <paramref name="hintPath" /> (a file directly in the root belongs to the root);
        ///     null for a path outside the root.
        /// </summary>
        protected override string GetOwner(string hintPath)
        {
            if (string.IsNullOrEmpty(hintPath) || !Path.IsPathRooted(hintPath))
            {
                return null;
            }

            string path = Path.GetFullPath(hintPath);
            if (!path.StartsWith(this.root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string[] parts = path.Substring(this.root.Length + 1).Split(Path.DirectorySeparatorChar);
            return parts.Length > 1 || Directory.Exists(path) ? Path.Combine(this.root, parts[0]) : this.root;
        }
    }
}
