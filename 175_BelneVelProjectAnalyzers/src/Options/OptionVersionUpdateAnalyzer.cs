namespace BelneVel.ProjectAnalyzers.Options
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.ProjectAnalysis.Contracts;
    using BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior;

    /// <summary>
    /// Implements an analyzer that analyzes if the option versions in the project are up-to-date.
    /// </summary>
    /// <seealso cref="IProjectAnalyzer{IDeviceController}" />
    public class OptionVersionUpdateAnalyzer : IProjectAnalyzer<IDeviceController>
    {
        /// <summary>
        /// Fields are set once in the constructor and never reassigned, so one instance can be
        /// shared across controllers.
        /// </summary>
        private readonly ICommandProvider commandProvider;
        private readonly IObjectStore objectStore;
        private readonly IOptionInstructionGenerator optionInstructionGenerator;
        private readonly IToolBaseManagement toolBaseManagement;
        private readonly IUIFramework2 uiFramework;
        private readonly IProgress progress;
        private readonly ISyritiaConfigurationService configService;
        /// <summary>
        /// Guards CheckVersions; the lock is held while the caller iterates the yielded results,
        /// not just while they are built.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionVersionUpdateAnalyzer" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="commandProvider">The command provider.</param>
        /// <param name="optionInstructionGenerator">The option instruction generator.</param>
        /// <param name="uiFramework">The UI framework.</param>
        /// <param name="toolBaseManagement">The tool base management.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="configService">The configuration service.</param>
        public OptionVersionUpdateAnalyzer(
            IObjectStore objectStore,
            ICommandProvider commandProvider,
            IOptionInstructionGenerator optionInstructionGenerator,
            IUIFramework2 uiFramework,
            IToolBaseManagement toolBaseManagement,
            IProgress progress,
            ISyritiaConfigurationService configService)
        {
            this.objectStore = objectStore;
            this.commandProvider = commandProvider;
            this.optionInstructionGenerator = optionInstructionGenerator;
            this.uiFramework = uiFramework;
            this.toolBaseManagement = toolBaseManagement;
            this.progress = progress;
            this.configService = configService;
        }

        /// <summary>
        /// Gets the unique name of the analyzer.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; } = "OptionVersionUpdateAnalyzer";

        /// <summary>
        /// Gets the triggers where this analyzer is called.
        /// </summary>
        /// <value>
        /// The triggers.
        /// </value>
        public string Triggers { get; set; }

        /// <summary>
        /// Analyzes the options of the controller and returns the result of the analysis.
        /// </summary>
        /// <param name="controller">object which should be analyzed.</param>
        /// <returns>
        /// A collection of analysis error objects found during the analysis.
        /// </returns>
        public IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // Each option is checked on its own; a null entry yields nothing and does not stop the
            // loop.
            foreach (var option in controller.Options)
            {
                foreach (var analyzerResult in CheckVersions(controller, option))
                {
                    yield return analyzerResult;
                }
            }
        }

        /// <summary>
        /// Checks the versions.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="optionDescriptionToAnalyse">The option description to analyse.</param>
        /// <returns>the analyser results</returns>
        private IEnumerable<AnalyzerResult> CheckVersions(IDeviceController controller, IOptionDescription optionDescriptionToAnalyse)
        {
            // Because CheckVersions is an iterator, the lock is taken on the first MoveNext and
            // released only when enumeration finishes or is disposed.
            lock (this.lockObject)
            {
                if (optionDescriptionToAnalyse == null)
                {
                    yield break;
                }

                // A null compare version means the option cannot be compared, so no result is
                // produced for it.
                var compareVersion = OptionCommandHelper.GetVersionToCompare(optionDescriptionToAnalyse);
                if (compareVersion == null)
                {
                    yield break;
                }

                // Materialised once so the same list feeds both the lookup and the instruction
                // generator without re-querying the catalogs.
                var installedOptions = this.GetInstalledOptionsFromObjectStoreThatExistInInstalledOptions().ToList();
                if (!installedOptions.Any())
                {
                    yield break;
                }

                // Identifiers match ignoring case, so "Abc" in the project finds "ABC" in the
                // catalog; the first match wins if several exist.
                var newestOption = installedOptions.FirstOrDefault(
                    o => o.Identifier.Equals(optionDescriptionToAnalyse.Identifier, StringComparison.InvariantCultureIgnoreCase));

                if (newestOption == null)
                {
                    yield break;
                }

                // Only a strictly newer catalog version counts; equal or older versions produce no
                // result.
                if (newestOption.MinVersion.NormalizeVersion() <= compareVersion)
                {
                    yield break;
                }

                // In this case the upgrade runs at once during analysis and no warning is
                // reported, so the caller sees an empty result for this option.
                if (OptionCommandHelper.ShouldExecuteManualOptionUpdate(optionDescriptionToAnalyse, newestOption, this.configService))
                {
                    this.SolveUpgrade(new KeyValuePair<IDeviceController, IOptionDescription>(controller, newestOption));
                    yield break;
                }

                // Dependency errors are resolved automatically; only instructions that still carry
                // errors suppress the warning.
                var opSettings = new OptionInstructionGeneratorSettings
                {
                    AutoResolveDependencyErrors = true,
                    IsRestoreFromBackupManagerBackup = false,
                    VerifyExplicitIncompatibleDependencies = true
                };

                // If any generated instruction has errors the update would fail, so it is not
                // offered at all.
                if (
                    this.optionInstructionGenerator.GenerateInstructionsForAddToProject(
                        newestOption,
                        controller.Options,
                        installedOptions,
                        this.objectStore,
                        controller,
                        opSettings).ToList().Any(instruction => instruction.HasErrors))
                {
                    yield break;
                }

                // Description is "Controller#Option#UpdateOptionVersion", which keeps results
                // distinct per controller and option.
                var description = $"{controller.Name}#{optionDescriptionToAnalyse.Identifier}#UpdateOptionVersion";
                var message = string.Format(OptionVersionUpdateResources.OptionUpdateAvailable, newestOption.Identifier, controller);

                var solutionText = string.Format(OptionVersionUpdateResources.UpdateOptionVersion, newestOption.Identifier, newestOption.MinVersion);

                yield return AnalyzerResult.Warning(this, description, message, this.CreateUpgradeSolution(controller, newestOption, solutionText));
            }
        }

        /// <summary>
        /// Gets the installed options from object store that exist in installed options.
        /// </summary>
        /// <returns>the installed options</returns>
        private IEnumerable<IOptionDescription> GetInstalledOptionsFromObjectStoreThatExistInInstalledOptions()
        {
            // Catalogs without an "Option" entry, or whose entry is not an IOptionDescription, are
            // dropped.
            return
                this.objectStore.Solution.Catalogs.Select(c => c.Value)
                    .Select(c => c["Option"] as IOptionDescription)
                    .Where(option => option != null);
        }

        /// <summary>
        /// Creates the upgrade solution.
        /// </summary>
        /// <param name="controller">The device controller.</param>
        /// <param name="option">The option.</param>
        /// <param name="text">The text.</param>
        /// <returns>
        /// the solution.
        /// </returns>
        private Solution CreateUpgradeSolution(IDeviceController controller, IOptionDescription option, string text)
        {
            // The pair is passed as an untyped argument; SolveUpgrade casts it back, so the two
            // types must stay in step.
            return new Solution(text, this.SolveUpgrade, new KeyValuePair<IDeviceController, IOptionDescription>(controller, option));
        }

        /// <summary>
        /// Solves the upgrade.
        /// </summary>
        /// <param name="arguments">The option description.</param>
        /// <returns>A value indicating whether the upgrade was successfully or not.</returns>
        private bool SolveUpgrade(object arguments)
        {
            // Throws if the argument is not this exact pair type.
            var argumentPair = (KeyValuePair<IDeviceController, IOptionDescription>)arguments;
            // If the catalog was removed since analysis, nothing is changed and false is returned.
            if (this.objectStore.Solution.Catalogs.ContainsKey(argumentPair.Value.Identifier))
            {
                var option = this.GetInstalledOptionDescription(argumentPair.Value.Identifier);

                var optionPackageChangedContext = this.uiFramework.GetContext("BelneVel.OptionPackageChanged");
                // The context is set to "done" in the finally block, so listeners always see start
                // followed by done, even on failure or cancel.
                optionPackageChangedContext.Value = "start";
                var command = this.commandProvider.GetCommand<IAddOptionCommand>();

                try
                {
                    command.Execute(argumentPair.Key, option, new AddOptionCommandDialogBehavior(this.objectStore, argumentPair.Key, this.progress));
                }
                catch (OperationCanceledException)
                {
                    // A cancelled add leaves tool bases, transactions and the saved solution
                    // untouched.
                    return false;
                }
                finally
                {
                    optionPackageChangedContext.Value = "done";
                }

                // Runs only after a successful add, so tool bases reflect the new option package.
                argumentPair.Key.ImportToolsBasesFromConfigFile(this.toolBaseManagement, false);

                // Transactions are cleared before saving, so the upgrade cannot be undone
                // afterwards.
                this.objectStore.CurrentTransactionDomain.ClearTransactions();

                this.objectStore.Solution.Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the installed option description.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The installed option description.</returns>
        private IOptionDescription GetInstalledOptionDescription(string identifier)
        {
            return this.objectStore.Solution.Catalogs[identifier]["Option"] as IOptionDescription;
        }
    }
}
