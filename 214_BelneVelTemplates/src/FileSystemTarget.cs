/*
 * Answers two questions for templates: whether a file may be created at a path, and whether a KRL
 * module name is still free. It uses an IFile for disk checks and an optional list of existing
 * module names. GenericTemplate, KrlTemplate and ModuleNameFinder call it through
 * ITemplateCreationValidation.
 */
#region Using Directives

using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;

#endregion

namespace BelneVel.Templates
{
    public class FileSystemTarget : ITemplateCreationValidation
    {
        #region Constructors and Destructors

        public FileSystemTarget() : this(null, new FileSystemFile())
        {
        }

        public FileSystemTarget(List<string> krlModuleNames) : this(krlModuleNames, new FileSystemFile())
        {
            this.KrlModuleNames = krlModuleNames;
            this.file = new FileSystemFile();
        }

        public FileSystemTarget(List<string> krlModuleNames, [NotNull] IFile file)
        {
            this.KrlModuleNames = krlModuleNames;
            this.file = file;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Null means the module names are unknown, and then every name is accepted.
        /// </summary>
        public List<string> KrlModuleNames { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// A missing parent path throws DirectoryNotFoundException instead of returning false, and
        /// GenericTemplate.IsValidInContext turns that into its own message; an existing file gives
        /// false.
        /// </summary>
        public bool CanCreateFile([NotNull] string filePath)
        {
            var directory = Path.GetDirectoryName(filePath);
            if (!file.DirectoryExists(directory))
            {
                throw new DirectoryNotFoundException("The path of the given file does not exist.");
            }

            return !file.Exists(filePath);
        }

        public bool CanInsertKrlModuleWithName(string name)
        {
            if (KrlModuleNames == null)
            {
                return true;
            }

            // Comparison ignores case, so "main" clashes with an existing "MAIN".
            return !KrlModuleNames.Any(m => string.Equals(m, name, System.StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Fields

        private readonly IFile file;

        #endregion
    }
}
