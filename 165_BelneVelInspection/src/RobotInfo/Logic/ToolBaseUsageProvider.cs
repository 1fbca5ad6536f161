/*
 * Decides whether the tool or base at a given index is actually referenced by other code.
 * HasToolBaseAnyUsage waits for the device's lazily loaded KRL model, finds the $config module,
 * and locates the array initialization of the given symbol at that index. It then runs a usage
 * search from there, using the name the config provider returns. Each usage found goes to
 * HasDeclarationAnyUsage, which maps it to a variable declaration in a .dat module and searches
 * again for references to that variable. Both searches go through the one UsageFinder built in the
 * constructor.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.FindUsage;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Atoms.Device;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;
using System.Linq;
using System.Threading;
using Syritia.ObjectStore;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    /// <summary>
    /// Class to check if tools and bases given by their indices can be found within the
    /// generic krl files. Therefore varname tools and bases are taken into account after
    /// looking for their usages first.
    /// </summary>
    public class ToolBaseUsageProvider : IToolBaseUsageProvider
    {
        #region Fields

        private readonly IConfigDatDataProvider configDatDataProvider;
        private readonly IDeviceController deviceController;
        private readonly UsageFinder finder;
        private readonly IKrlModelManager krlModelManager;

        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseUsageProvider" /> class.
        /// </summary>
        /// <param name="configDatDataProvider"> The configuration provider.</param>
        /// <param name="krlModelManager"> The krl model manager.</param>
        /// <param name="deviceController"> The device controller.</param>
        /// <param name="fileAccess"> The file access.</param>
        public ToolBaseUsageProvider([NotNull] IConfigDatDataProvider configDatDataProvider,
            [NotNull] IKrlModelManager krlModelManager,
            [NotNull] IDeviceController deviceController,
            [NotNull] IFileAccess fileAccess)
        {
            if (configDatDataProvider == null)
            {
                throw new ArgumentNullException("configDatDataProvider");
            }

            if (krlModelManager == null)
            {
                throw new ArgumentNullException("krlModelManager");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            this.configDatDataProvider = configDatDataProvider;
            this.krlModelManager = krlModelManager;
            this.deviceController = deviceController;
            // fileAccess is not checked here and is used only to build the finder.
            finder = new UsageFinder(fileAccess, krlModelManager);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Determines whether the given tool base has any usages.
        /// </summary>
        /// <param name="toolBaseIndex">Index of the tool base.</param>
        /// <param name="symbolName">Name of the symbol.</param>
        /// <returns> Value indicating whether the tool or base is used. </returns>
        public bool HasToolBaseAnyUsage(int toolBaseIndex, string symbolName)
        {
            // The model belongs to the device's absolute path and is shared with the finder
            // through the same model manager.
            ILazyLoadingModel lazyLoadingModel = krlModelManager.GetModel(deviceController.AbsolutePath());

            // Blocks the calling thread, polling every 100 ms, until IsLoaded is true, so Model is
            // only read once loading has finished.
            while (!lazyLoadingModel.IsLoaded)
            {
                Thread.Sleep(100);
            }

            // Matches the config module by a case-insensitive path suffix; without it no tool or
            // base can be resolved, so the answer is false.
            IKrlModule configModule =lazyLoadingModel.Model.Modules.FirstOrDefault(m => m.Path.EndsWith("R1\\System\\$config", StringComparison.InvariantCultureIgnoreCase));
            if (configModule == null)
            {
                return false;
            }

            ISymbolTableEntry generationSymbol;
            if (!configModule.DeclarationList.SymbolTable.TryGetSymbol(symbolName, out generationSymbol))
            {
                return false;
            }

            // A reference counts only if its grandparent node is an array initialization; any
            // other reference yields a null index and is skipped.
            foreach (var reference in generationSymbol.References)
            {
                IKrlArrayInitialization initialization = reference.Parent.Parent as IKrlArrayInitialization;
                // Example: for an initialization TOOL_NAME[3] and toolBaseIndex 3, the first index
                // is 3, so this reference matches.
                var toolNameIndex = initialization?.IdentifierReference.GetIndex(0);
                if (toolNameIndex.HasValue && toolNameIndex.Value == toolBaseIndex)
                {
                    // Only TOOL_NAME and BASE_NAME get a name; for any other symbol the search
                    // runs with an empty name.
                    var toolOrBaseName = string.Empty;
                    if (symbolName.Equals("TOOL_NAME"))
                    {
                        toolOrBaseName = configDatDataProvider.GetToolName(toolBaseIndex);
                    }

                    if (symbolName.Equals("BASE_NAME"))
                    {
                        toolOrBaseName = configDatDataProvider.GetBaseName(toolBaseIndex);
                    }

                    // Starts the search at the initialization's line and constant column in the
                    // config's .dat file, so usages are found from the assignment site.
                    var context = new KrlContext(configModule, null, initialization.Line, initialization.Constant.Column, configModule.DatPath, toolOrBaseName);
                    var results = finder.ComputeUsages(context);

                    foreach (IUsage resultUsage in results.Usages)
                    {
                        if (HasDeclarationAnyUsage(resultUsage, lazyLoadingModel))
                        {
                            return true;
                        }
                    }

                    // Only the first initialization matching the index is examined; if none of its
                    // usages leads to further use, the result is false.
                    return false;
                }
            }

            return false;
        }

        private bool HasDeclarationAnyUsage(IUsage resultUsage, ILazyLoadingModel lazyLoadingModel)
        {
            var resultPath = resultUsage.Path;

            // Example: "D:\x\KRC\R1\Program\weld.dat" gives "KRC\R1\Program\weld" after dropping
            // the prefix and the four-character ".dat", which is then matched as a module path
            // suffix.
            var index = resultPath.IndexOf("KRC\\", StringComparison.InvariantCultureIgnoreCase);
            if (index < 0)
            {
                return false;
            }

            if (!resultPath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var path = resultPath.Substring(index, resultPath.Length - index - ".dat".Length);

            IKrlModule datModule = lazyLoadingModel.Model.Modules.FirstOrDefault(x => x.Path.EndsWith(path, StringComparison.InvariantCultureIgnoreCase));
            if (datModule == null)
            {
                return false;
            }

            // The usage must sit on the same line as a variable declaration in the .dat file;
            // anything else is not followed further.
            var declaration = datModule.DatFile.DeclarationList.FirstOrDefault(x => x.Line == resultUsage.Line) as IVariableDeclaration;
            if (declaration == null)
            {
                return false;
            }

            var context = new KrlContext(datModule, null, declaration.Line, declaration.Constant.Column, datModule.DatPath, declaration.Identifier.Name);
            var results = finder.ComputeUsages(context);

            // Any usage at a different path or line from the declaration's own counts as real use
            // of the tool or base.
            if (results.Usages.Any(x => !x.Path.Equals(resultUsage.Path) || x.Line != resultUsage.Line))
            {
                return true;
            }

            return false;
        }
        #endregion Methods
    }
}
