/*
 * Shared base for compare commands. It holds the services passed in, runs a comparison under a
 * progress reporter, and offers helpers for loading extra object stores, finding the selected
 * kinematic machine and checking firmware. The framework calls GetCommandState and OnExecute,
 * which forward to the abstract GetCommandStateInternal and InternalExecute that subclasses
 * implement. Compare builds a reporter from the requested progress types, turns the access-rights
 * choice into compare options inside the reporter's Execute, and passes both objects to the
 * compare service. Object stores created for loaded files are cached and reused once their
 * solution is closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.Diff.Views.ProgressBar;
using ProgressDialogSettings = BelneVel.WorkVisualCommonUI.Progress.ProgressDialogSettings;

namespace BelneVel.Diff.Commands
{
    public abstract class CompareCommand : Command
    {
        /// <summary>
        /// Resolved from the object store on the first read of Progress.
        /// </summary>
        private IProgress progress;
        /// <summary>
        /// Every store made by CreateObjectStore stays here; LoadObjectStore reuses one whose
        /// solution is closed before creating another.
        /// </summary>
        private readonly List<IObjectStore> cachedObjectStores = new List<IObjectStore>();

        protected CompareCommand(
            [NotNull] ISyritiaConfigurationService configurationService,
            [NotNull] IUIFramework2 uiFramework,
            [NotNull] ICompareService compareService,
            [NotNull] IObjectStore objectStore,
            [NotNull] IObjectStoreManager objectStoreManager,
            [NotNull] ISyritiaCommandManager commandManager)
        {
            // Each dependency is required, so a null argument throws at construction instead of at
            // first use.
            ObjectStore = objectStore ?? throw new ArgumentNullException("objectStore");
            UiFramework = uiFramework ?? throw new ArgumentNullException("uiFramework");
            CompareService = compareService ?? throw new ArgumentNullException("compareService");
            ObjectStoreManager = objectStoreManager ?? throw new ArgumentNullException("objectStoreManager");
            ConfigurationService = configurationService ?? throw new ArgumentNullException("configurationService");
            CommandManager = commandManager ?? throw new ArgumentNullException("commandManager") ;
        }

        public ICompareService CompareService { get; private set; }
        public ISyritiaConfigurationService ConfigurationService { get; private set; }
        public IObjectStore ObjectStore { get; private set; }
        public IObjectStoreManager ObjectStoreManager { get; private set; }
        public ISyritiaCommandManager CommandManager { get; private set; }
        public IProgress Progress { get { return progress ?? (progress = ObjectStore.GetService<IProgress>()); } }
        public IUIFramework2 UiFramework { get; private set; }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return GetCommandStateInternal(context, parameters);
        }

        protected abstract CommandStates GetCommandStateInternal(object context, params object[] parameters);

        internal ProgressResult<IComparisonResult> Compare(object actualObject, object compareObject, AccessRightsHandling accessRightsHandling, ProgressTypes progressTypes)
        {
            // The reporter is disposed once Execute returns, so the whole comparison runs inside
            // the using block.
            using (var progressReporter = CreateProgressReporter(progressTypes, Resources.CompareStart, Resources.CompareEnd))
            {
                return progressReporter.Execute(() =>
                {
                    // Options are built inside the delegate so they carry the reporter that
                    // Execute is running; the scope here is always KinematicMachineMerge.
                    var compareOptions = CreateCompareOptions(progressReporter, accessRightsHandling, CompareScope.KinematicMachineMerge);
                    return CompareService.Compare(actualObject, compareObject, compareOptions);
                });
            }
        }

        internal bool UseExpertView()
        {
            // If the configuration is missing or of another type, the result is false.
            var overallCustomerSpecificSettings = ConfigurationService.ReadConfiguration("BelneVel.Diff.Configuration") as DiffMergeConfiguration;
            return overallCustomerSpecificSettings != null && overallCustomerSpecificSettings.UseExpertView;
        }

        protected IProgressReporter CreateProgressReporter(ProgressTypes progressTypes, string startText, string endText)
        {
            var progressReporter = new ProgressReporterForwarder();
            // ProgressTypes is tested as flags. Application | Dialog adds both reporters,
            // Application alone adds only the application reporter, and neither flag adds none.
            if ((progressTypes & ProgressTypes.Application) == ProgressTypes.Application)
            {
                progressReporter.Add(new ApplicationProgressReporter(Progress, UiFramework, startText, endText), isMaster: true);
            }

            if ((progressTypes & ProgressTypes.Dialog) == ProgressTypes.Dialog)
            {
                var progressSettings = new ProgressDialogSettings();
                progressReporter.Add(new DialogProgressReporter(startText, progressSettings), isMaster: true);
            }

            return progressReporter;
        }

        [ExcludeFromCodeCoverage]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        protected bool HasFirmwareVersion([NotNull] IKinematicMachine kinematicMachine, bool askUser)
        {
            if (kinematicMachine == null)
            {
                throw new ArgumentNullException("kinematicMachine");
            }

            var controller = kinematicMachine.Controller;
            // A missing controller counts as having no firmware; the user is asked only when
            // askUser is true.
            if (controller?.GetFirmwareVersion() == null && askUser)
            {
                var commandInfo = CommandManager.GetCommandInfo("BelneVel.SetControllerOptions");
                var setControllerOptionsCommand = commandInfo != null ? commandInfo.Command : null;

                // Runs the controller options command only when it is registered and not disabled
                // for this controller, so the user can set the firmware before the check below.
                if (setControllerOptionsCommand != null && setControllerOptionsCommand.GetCommandState(null, controller) != CommandStates.Disabled)
                {
                    setControllerOptionsCommand.Execute(null, controller);
                }
            }

            // Checked again because the command above may have set the firmware version.
            return controller?.GetFirmwareVersion() != null;
        }

        protected IKinematicMachine GetSelectedKinematicMachine()
        {
            // Returns null when the selection is not a SelectionObject or does not wrap a
            // kinematic machine.
            var selectionObject = UiFramework.SelectedObject as SelectionObject;
            if (selectionObject != null)
            {
                var kinematicMachine = selectionObject.SelectedObject as IKinematicMachine;
                if (kinematicMachine != null)
                {
                    return kinematicMachine;
                }
            }

            return null;
        }

        protected IObjectStore LoadObjectStore(string filePath)
        {
            // A cached store is reused only if its solution is closed, since open ones still
            // belong to a shown comparison; otherwise a new store is created and cached.
            var loadedObjectStore = cachedObjectStores.FirstOrDefault(objStore => !objStore.Solution.IsOpen) ?? CreateObjectStore();
            loadedObjectStore.Solution.Open(filePath);
            return loadedObjectStore;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            InternalExecute(context, parameters);
        }

        protected abstract void InternalExecute(object context, params object[] parameters);

        private CompareOptions CreateCompareOptions(IProgressReporter progressReporter, AccessRightsHandling accessRightsHandling, CompareScope compareScope)
        {
            switch (accessRightsHandling)
            {
                // Ignore passes no access rights manager, GroupBy fetches one from the object
                // store, and any other value throws NotSupportedException.
                case AccessRightsHandling.Ignore:
                    return new CompareOptions(progressReporter, accessRightsHandling, null, compareScope);
                case AccessRightsHandling.GroupBy:
                    return new CompareOptions(progressReporter, accessRightsHandling, ObjectStore.GetService<IAccessRightsManager>(), compareScope);
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Access Right Handling {0} is not supported", accessRightsHandling));
            }
        }

        private IObjectStore CreateObjectStore()
        {
            // Added to the cache so LoadObjectStore can reuse it later.
            var objStore = ObjectStoreManager.Create();
            cachedObjectStores.Add(objStore);
            return objStore;
        }
    }
}
