/*
 * Hosts code generation as a component: it exposes the transformation and symbol services, tracks
 * the active build run and raises progress, start and finish events. The TransformProject
 * overloads fill in defaults and end in the overload taking an ITransformationData built through
 * TransformationData's fluent calls. The symbol table and configuration are set up when component
 * startup completes, not in Initialize. The current buildRun is shared by CancelTransformProject
 * and FinishCodegeneration, which both touch it under workControlLock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CodeGeneration.CodeGeneration.Rules;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.TransformationService;

namespace BelneVel.CodeGeneration
{
	public partial class CodeGenerationComponent : SyritiaComponent, ITransformationService, ISymbolService
    {
        /// <summary>
        /// Each constructor overwrites this, so the static IsRulesSectionActive reads configuration
        /// through the most recently constructed component.
        /// </summary>
        private static CodeGenerationComponent instance;
        /// <summary>
        /// Nullable so that "not read yet" differs from a read false; once set, the configuration
        /// is not read again.
        /// </summary>
        private static bool? isRulesSectionActive;

        private CodeGenerationConfiguration configuration;
        private IObjectStore objectStore;

        public event ProgressChangedEventHandler ProgressChanged;

        public event EventHandler<TransformationFinishedEventArgs> TransformationFinished;

        public event EventHandler TransformationStarted;

        private IAtomsServices atomsServices;
        private BuildRun buildRun;
        private ICommandProvider commandProvider;
        private ExtensionManager extensionManager;
        private IOutputWindow logger;
        private PlugInFactory plugInFactory;
        private SymbolPersistence symbolPersistence;
        private SymbolTable symbols;
        private IUIFramework2 uiFramework;
        private ICodeGenerationRulesValidator codeGenerationRulesValidator;

        /// <summary>
        /// Guards buildRun so a cancel request cannot act on a build run that FinishCodegeneration
        /// is finishing and clearing.
        /// </summary>
        private readonly object workControlLock = new object();

        public CodeGenerationComponent()
        {
            instance = this;
        }

        public static bool? IsRulesSectionActive
        {
            // Needs a constructed component on first read, since the configuration lookup goes
            // through instance.
            get { return isRulesSectionActive ?? (isRulesSectionActive = instance.ReadRulesConfiguration()); }
            internal set { isRulesSectionActive = value; }
        }

        public IAtomsServices AtomsServices
        {
            get { return atomsServices ?? (atomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices); }
        }

        public ICell Cell
        {
            get { return AtomsServices.TheCell; }
        }

        public ICommandProvider CommandProvider
        {
            get { return commandProvider ?? (commandProvider = GetService(typeof(ICommandProvider)) as ICommandProvider); }
        }

        public ExtensionManager ExtensionManager
        {
            // Created once through PlugInFactory, which is itself built on first use from the
            // configuration service and the component framework.
            get { return extensionManager ?? (extensionManager = PlugInFactory.CreateExtensionManager()); }
        }

        public IOutputWindow Logger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.CodeGeneration")); }
        }

        public IObjectStore ObjectStore
        {
            // Resolved from ComponentFramework instead of GetService; the test constructor presets
            // the field, so no lookup happens there.
            get { return objectStore ?? (objectStore = ComponentFramework.GetService(typeof (IObjectStore)) as IObjectStore); }
        }

        public PlugInFactory PlugInFactory
        {
            get { return plugInFactory ?? (plugInFactory = new PlugInFactory(ConfigurationService, ComponentFramework)); }
        }

        public IUIFramework2 UIFramework
        {
            get { return uiFramework ?? (uiFramework = GetService(typeof (IUIFramework2)) as IUIFramework2); }
        }

        public ICodeGenerationRulesValidator CodeGenerationRulesValidator
        {
            get { return codeGenerationRulesValidator ?? (codeGenerationRulesValidator = new CodeGenerationRulesValidator(new CodeGenerationRuleSource())); }
        }

        protected IDomainObjectList<IDeviceController> DeviceControllers
        {
            get { return Cell.DeviceControllers; }
        }

        /// <summary>
        /// Test constructor: injects the store and validator, forces the rules section active and
        /// creates a symbol table without SymbolPersistence; because symbols is then non-null,
        /// InitializeSymbolTable would not replace it.
        /// </summary>
        [UseAsMockUp]
        internal CodeGenerationComponent(IObjectStore objectStore, ICodeGenerationRulesValidator codeGenerationRulesValidator)
        {
            this.objectStore = objectStore;
            this.codeGenerationRulesValidator = codeGenerationRulesValidator;
            instance = this;
            IsRulesSectionActive = true;
            symbols = new SymbolTable();
        }

        public override void Initialize()
        {
            // Only subscribes here; symbols and configuration stay null until OnStartupCompleting
            // runs.
            ComponentFramework.StartupCompleting += OnStartupCompleting;
        }

        public OnlineUpdates CalculateValuesForGeneratedVariablesFor(IEnumerable<IDomainObject> sourceWithSymbols)
        {
            return LegacyRedundantAlgorithmFromKrcOnline.Calculate(sourceWithSymbols, symbols);
        }

        public void CancelTransformProject()
        {
            lock (workControlLock)
            {
                // With no run in progress the call does nothing.
                if (buildRun != null)
                {
                    buildRun.Cancel();
                }
            }
        }

        public string GetVariableNameForController(IDeviceController controller, IDomainObject target, string property)
        {
            // Returns null for a target without symbols instead of asking the table for a
            // controller-specific name.
            if (symbols.HasSymbolFor(target))
            {
                return symbols.GetVariableNameForController(controller, target, property);
            }

            return null;
        }

        public bool HasSymbolsFor(IDomainObject target)
        {
            return symbols.HasSymbolFor(target);
        }

        public void TransformProject()
        {
            TransformProject(false);
        }

        public void TransformProject(bool suppressPackageBuilding)
        {
            // ToList copies the cell's controllers, so the run works on a snapshot taken at this
            // call.
            List<IDeviceController> controllers = Cell.DeviceControllers.ToList();

            TransformProject(controllers, suppressPackageBuilding);
        }

        public void TransformProject(IList<IDeviceController> controllersToTransform, bool suppressPackageBuilding)
        {
            TransformProject(controllersToTransform, suppressPackageBuilding, false);
        }

        public void TransformProject(IList<IDeviceController> controllersToTransform, bool suppressPackageBuilding, bool suppressRuleValidation)
        {
            // Example: TransformProject() passes all cell controllers with package building and
            // rule validation both enabled, since both suppress flags arrive as false.
            ITransformationData data = TransformationData.ForControllers(controllersToTransform).SuppressPackageBuilding(suppressPackageBuilding).SuppressRuleValidation(suppressRuleValidation);

            TransformProject(data);
        }

        public void SetThreadCulture()
        {
            try
            {
                var languageConfig = (StartupUILanguageConfiguration)ConfigurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage");
                // Without a startup language configuration, the application's current culture name
                // is used; a failure such as a configuration of another type or an unknown culture
                // name is logged and leaves the thread culture unchanged.
                var culture = new CultureInfo(languageConfig != null ? languageConfig.LanguageName : Application.CurrentCulture.Name);
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        protected virtual void RaiseTransformationFinished(TransformationResult result)
        {
            if (TransformationFinished != null)
            {
                TransformationFinished(this, new TransformationFinishedEventArgs(result));
            }
        }

        protected virtual void RaiseTransformationStarted()
        {
            if (TransformationStarted != null)
            {
                TransformationStarted(this, EventArgs.Empty);
            }
        }

        private void FinishCodegeneration(TransformationResult result, Stopwatch sw)
        {
            lock (workControlLock)
            {
                // Needs an active buildRun; clearing it under the lock makes later cancel requests
                // do nothing.
                buildRun.FinishRun();

                buildRun = null;
            }

            // Forces a full collection and waits for finalizers before progress 100 is reported
            // and listeners hear that the run finished.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            
            ReportProgress(100, Properties.Resources.CodegenerationFinishedHeader, Properties.Resources.CodeGenerationFinished);

            RaiseTransformationFinished(result);
            // Unindent comes before the timing line, so the final message is logged after the
            // indent level is reduced.
            Logger.Unindent();
            sw.Stop();
            
            Logger.Info("{0} ({1} ms)", Properties.Resources.CodeGenerationFinished, sw.Elapsed.TotalMilliseconds);
        }

        private void InitializeSymbolTable()
        {
            // Only the first call creates the table and ties it to the object store through
            // SymbolPersistence.
            if (symbols == null)
            {
                symbols = new SymbolTable();
                symbolPersistence = new SymbolPersistence(ObjectStore, symbols);
            }
        }

        private void OnStartupCompleting(object sender, EventArgs e)
        {
            InitializeSymbolTable();
            configuration = ConfigurationService.ReadConfiguration("BelneVel.CodeGeneration") as CodeGenerationConfiguration;
        }

        private bool ReadRulesConfiguration()
        {
            // A missing rules configuration counts as inactive; the direct cast throws if the
            // stored configuration has another type.
            var c = (RulesConfiguration)ConfigurationService.ReadConfiguration("BelneVel.Rules");
            if (c == null)
            {
                return false;
            }

            return c.IsRuleSourceActive;
        }

        private void ReportProgress(int progressPercentage, string header, string message)
        {
            // Without subscribers nothing is reported, not even the trace line.
            if (ProgressChanged != null)
            {
                if (TheApplication.SynchronizeInvoke.InvokeRequired)
                {
                    // Off the UI thread, the method re-invokes itself with the same arguments
                    // through SynchronizeInvoke, waits for it and returns, so subscribers are
                    // called on the thread that SynchronizeInvoke targets.
                    TheApplication.SynchronizeInvoke.Invoke(new Action<int, string, string>(ReportProgress), new object[] { progressPercentage, header, message });

                    return;
                }

                ProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, new CodeGenerationProgressInfo(header, message)));
                Trace.WriteLine(progressPercentage + " %");
            }
        }
    }
}
