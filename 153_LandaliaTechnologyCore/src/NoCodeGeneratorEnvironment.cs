using System;
using System.IO;
using BelneVel.Krl2;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The default implementation for simple code generation for e.g. parameter export.
    /// </summary>
    public class NoCodeGeneratorEnvironment : ICodeGeneratorEnvironment, IDisposable
    {
        private readonly KrlModel krlModel;
        private bool disposed;
        private BelneVel.Krl2.DataModel.IModuleVariables moduleVariables;
        private readonly BelneVel.Krl2.DataModel.ModelVariables modelVariables;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NoCodeGeneratorEnvironment"/> class.
        /// </summary>
        public NoCodeGeneratorEnvironment()
        {
            krlModel = new KrlModel();
            modelVariables = new BelneVel.Krl2.DataModel.ModelVariables(krlModel);
        }
        
        /// <inheritdoc />
        public BelneVel.Krl2.DataModel.IModuleVariables ModuleVariables 
        {
            // Created lazily once and cached, then reused by later reads.
            get { return moduleVariables ?? (moduleVariables = GetModuleVariables("R1\\Program\\Main.dat")); }
        }

        /// <inheritdoc />
        public BelneVel.Krl2.DataModel.IModuleVariables GetModuleVariables(string hintPath)
        {
            var module = GetModuleByHintPath(hintPath) ?? CreateModule(hintPath);
            return modelVariables.GetModuleVariables(module);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the KRL model.
        /// </summary>
        public BelneVel.Krl2.Contracts.IKrlModel KrlModel => krlModel;

        /// <summary>
        /// Disposes the sepcified environment
        /// </summary>
        /// <param name="disposing"><see langword="true" /> if disposing, otherwise <see langword="false" />.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // disposed is set even when disposing is false, so a later Dispose(true) will
                    // not free the model.
                    krlModel.Dispose();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Creates an unportable syntax third party module that can be used for code generation.
        /// </summary>
        /// <param name="hintPath">The module path.</param>
        /// <returns>The unportable syntax third party module.</returns>
        private BelneVel.Krl2.Contracts.IKrlModule CreateModule(string hintPath)
        {
            if (hintPath == null)
            {
                throw new ArgumentNullException(nameof(hintPath));
            }

            // The module name is upper-cased, and the module is parsed as an empty DEFDAT with a
            // .dat path.
            string moduleName = Path.GetFileNameWithoutExtension(hintPath.Replace('\\', Path.DirectorySeparatorChar)).ToUpperInvariant();
            string unportableKrlCode = $@"DEFDAT {moduleName}{Environment.NewLine}ENDDAT";
            return KrlModel.Parse(Path.ChangeExtension(hintPath, ".dat"), unportableKrlCode);
        }

        /// <summary>
        /// Gets the module by its hint path.
        /// </summary>
        /// <param name="hintPath">The hintPath.</param>
        /// <returns>The module, or <see langword="null" /> if the module could not be found.</returns>
        private BelneVel.Krl2.Contracts.IKrlModule GetModuleByHintPath(string hintPath)
        {
            if (hintPath == null)
            {
                throw new ArgumentNullException(nameof(hintPath));
            }

            // Compares the path without its extension plus the module name, both ignoring case;
            // the first module that matches is returned.
            string modulePath = Path.ChangeExtension(hintPath, string.Empty).TrimEnd('.');
            string moduleName = Path.GetFileNameWithoutExtension(hintPath.Replace('\\', Path.DirectorySeparatorChar));
            foreach (BelneVel.Krl2.Contracts.IKrlModule module in KrlModel.GetModules())
            {
                if (module.Path.EndsWith(modulePath, StringComparison.OrdinalIgnoreCase) && string.Equals(moduleName, module.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return module;
                }
            }

            return null;
        }
    }
}
