/*
 * Hosts the WPF editor for a connected controller and also acts as a code generation plug-in
 * source. After framework startup it loads the required configuration, watches the merge state
 * context and listens for solutions being opened. When a solution opens, it turns off the brake
 * test on decouplable axes. The editor opens only for controllers with firmware below 8.3 that
 * have kinematics. Its view model is resolved once from the component framework. For device
 * controller types, it offers a transformer only when file generation is enabled in the
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.ViewModel;
using BelneVel.MadaConfig.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Providers;
using BelneVel.MadaConfig.Common;
using BelneVel.MadaConfig.Resources;
using BelneVel.MadaConfig.View;
using BelneVel.MadaConfig.MadaImport;
using BelneVel.WorkVisualCommonUI;
using IAtomsServices = BelneVel.AtomsServicesInterfaces.IAtomsServices;
using ViewModelBase = BelneVel.Common.ViewModel.ViewModelBase;
using BelneVel.MadaConfig.ViewModel;
using System.Windows.Controls;
using System.Windows.Markup;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.MadaConfig
{
    public class WorkVisualComponent : WpfEditorComponent<MadaEditorWorkVisualView>, IPlugInSource, IServiceProvider
    {
        /// <summary>
        /// Filled by InitComponentEnvironment. GetTransformer reads GenerateFiles from it, so it
        /// relies on startup having completed.
        /// </summary>
        internal WorkVisualMadaConfiguration madaConfiguration;

        /// <summary>
        /// A change in this UI context to the value "done" triggers an import.
        /// </summary>
        private const string MergeStateChangedContextName = "BelneVel.MergeStateChanged";

        /// <summary>
        /// The cached result of GetViewModel.
        /// </summary>
        private ViewModelBase viewModelComponent;

        #region Constructor
        public WorkVisualComponent()
          : base(null, "WindowMadaConfig.Icon", new[] { "WorkspaceProgramming" }, true)
        {
        }
        #endregion // Constructor

        #region Overrides of WpfEditorComponent
        /// <summary>
        /// Three service types resolve to shared instances through GetInstance. The importer is
        /// created fresh on each request, with this component as its provider. Every other type
        /// goes to the base lookup.
        /// </summary>
        public new object GetService(Type service)
        {
            object result = null;
            if (service == typeof(IKinematicRelationsResolver))
            {
                result = KinematicRelationsResolver.GetInstance();
            }
            else if (service == typeof(IMadaParameterProviderFactory))
            {
                result = MadaParameterProviderFactory.GetInstance();
            }
            else if (service == typeof(IFilePathProviderFactory))
            {
                result = FilePathProviderFactory.GetInstance();
            }
            else if (service == typeof(IMadaImporter))
            {
                result = new Krc4MadaImporter(this);
            }
            else
            {
                result = base.GetService(service);
            }

            return result;
        }

        public override string Caption => CommonResourceService.GetString(GetType().FullName + ".Caption");

        public MessageLogger MessageLog { get; private set; }

        public VMMadaEditorWorkVisual ViewModel
        {
            get
            {
                // GetViewModel fills the cache before the cast. A missing or differently typed
                // component throws instead of returning null.
                if (GetViewModel() is VMMadaEditorWorkVisual)
                    return viewModelComponent as VMMadaEditorWorkVisual;
                else
                    throw new NotSupportedException("This kind of ViewModel is not supported!");
            }
        }

        private IUIFramework2 uiFramework;
        internal IUIFramework2 UIFramework => uiFramework ??= GetService(typeof(IUIFramework2)) as IUIFramework2;
        /// <summary>
        /// Initialisiert die MadaConfiguration.
        /// </summary>
        public void InitComponentEnvironment()
        {
            // Setup fails with an exception in two cases: the configuration service is missing, or
            // the named configuration does not read back as this configuration type. Either way,
            // the logger and event handlers are never set up.
            if (GetService(typeof(ISyritiaConfigurationService)) is ISyritiaConfigurationService configurationService)
            {
                madaConfiguration = configurationService.ReadConfiguration("BelneVel.MadaConfig.Configuration") as WorkVisualMadaConfiguration;
                if (madaConfiguration == null)
                {
                    throw new InvalidConfigFileException("MadaConfig configuration is missing or invalid");
                }
            }
            else
                throw new ServiceNotFoundException("ISyritiaConfigurationService");

            MessageLog = new MessageLogger("General", "BelneVel.MadaConfig.Properties.Resources");
            // OnProjectMerged then runs an import each time the merge state becomes "done".
            MergeStateChangedContext.ValueChanged += OnProjectMerged;

            ObjectStore.Solution.SolutionOpened += SolutionOnSolutionOpened;
        }

        private void SolutionOnSolutionOpened(object sender, EventArgs eventArgs)
        {
            CorrectBrakeTestConfiguration();
        }

        private void CorrectBrakeTestConfiguration()
        {
            // Returns early when there is no atoms service or cell, for example before any project
            // content is present.
            var atomsServices = ObjectStore.GetService<IAtomsServices>();
            if (atomsServices?.TheCell == null)
            {
                return;
            }

            foreach (var controller in atomsServices.TheCell.DeviceControllers)
            {
                // Collects the axes of all kinematic machines on this controller that can be
                // decoupled and have the brake test switched on.
                var axes = controller.ActiveDevices.OfType<IKinematicMachine>()
                    .SelectMany(ad => ad.KinematicNodes)
                    .Where(axis => axis.DecouplingPossible && axis.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated"))
                    .ToList();
                if (axes.Any())
                {
                    // All of one controller's changes happen in one named transaction, and
                    // EndUpdate commits them.
                    using (var transaction = new OsTrans(ObjectStore, "DeactivateBrakeTest"))
                    {
                        axes.ForEach(axis => axis.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", false));
                        transaction.EndUpdate();
                    }

                    // Logs one entry per controller, listing each changed axis as controller name,
                    // a backslash and axis identifier, separated by commas. For example:
                    // "C1\E1,C1\E2".
                    MessageLog.AddInfo("DeactivatedBrakeTestOnCoupledAxes", string.Join(",", axes.Select(axis => controller.DisplayName + "\\" + axis.GetIdentifier())));
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // InitComponentEnvironment runs on StartupCompleted, not here.
            ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
            ComponentFramework.Terminated += ComponentFramework_Terminated;
        }

        /// <summary>
        /// Oeffnet den Editor
        /// </summary>
        public override void Open()
        {
            /* MADA muss immer für den OPERATOR-Modus (NICHT, wie es bei neuen Devices ist, für CufFloating) gestartet und synchronisiert werden. Wenn das Device aktiv wird, werden Änderungen propagiert.*/
            ViewModel.Environment = CurrentEnvironment.OPERATOR;
            // Update runs after the environment is set, so it works in operator mode.
            ViewModel.Update();

            // For controllers at firmware 8.3 or later, the editor is not opened and no message is
            // shown.
            if (ActiveController.GetFirmwareVersion() < new System.Version(8, 3))
            {
                // With no kinematics, the user sees an error box and no editor opens.
                if (ViewModel.Kinematics.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.CommonResources.NoExternalAxesAvailable,
                                           Resources.CommonResources.DialogCaption,
                                           System.Windows.Forms.MessageBoxButtons.OK,
                                           System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                base.Open();
                // Subscribed only after a successful open. CloseEditor removes the handler again.
                ObjectStore.Solution.SolutionClosing += Solution_SolutionClosing;
            }
        }

        public void UninitializeEnvironment()
        {
        }

        protected override void CloseEditor()
        {
            ObjectStore.Solution.SolutionClosing -= Solution_SolutionClosing;
            base.CloseEditor();
        }
        #endregion

        #region Overrides of WorkVisualComponentBase
        /// <inheritdoc />
        protected override ViewModelBase GetViewModel()
        {
            if (viewModelComponent == null)
            {
                // Looked up by component name. A null result is not cached, so the next call looks
                // it up again.
                viewModelComponent = ComponentFramework.GetComponent("BelneVel.MadaConfig.ViewModel.VMMadaEditorWorkVisual") as ViewModelBase;
            }
            return viewModelComponent;
        }

        protected override void OnActiveControllerChanged(object sender, ContextValueChangedEventArgs e)
        {
            // When the active controller is cleared, the editor closes. Any other change refreshes
            // the view model.
            if (ActiveControllerContext.Value == null)
            {
                CloseEditor();
                return;
            }

            ViewModel.Update();
        }
        #endregion

        #region Framework events
        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            InitComponentEnvironment();
        }

        private void ComponentFramework_Terminated(object sender, EventArgs e)
        {
            UninitializeEnvironment();
        }
        #endregion

        private Syritia.UIFramework.IContext mergeStateChangedContext;

        /// <summary>
        /// State of merge into other solution
        /// </summary>
        private Syritia.UIFramework.IContext MergeStateChangedContext
        {
            get
            {
                if (mergeStateChangedContext == null)
                {
                    // Stays null while the UI framework is unavailable, and is retried on the next
                    // read.
                    if (this.UIFramework != null)
                    {
                        mergeStateChangedContext = this.UIFramework.GetContext(MergeStateChangedContextName);
                    }
                }

                return mergeStateChangedContext;
            }
        }

        private void OnProjectMerged(object sender, ContextValueChangedEventArgs e)
        {
            // Any value other than the string "done", including null, is ignored.
            if ((e.NewValue as string) != "done")
            {
                return;
            }

            // GetService creates a new importer for each completed merge.
            IMadaImporter service = GetService(typeof(IMadaImporter)) as IMadaImporter;
            if (service == null)
            {
                throw new ServiceNotFoundException("IMadaImporter was not found!");
            }

            service.ImportMada();
        }

        private void Solution_SolutionClosing(object sender, SolutionCancelEventArgs e)
        {
            CloseEditor();
        }

        #region IPlugInSource

        public IPlatformModel Model
        {
            // This plug-in source supplies no platform model of its own.
            get { return null; }
        }

        public IList<IPostProcessor<IPlatformModel>> PostProcessors
        {
            // A new, empty list is returned on each read.
            get { return new List<IPostProcessor<IPlatformModel>>(); }
        }

        public ITransformationProfile Profile { get; set; }

        public ITextTransformationEngine TextEngine
        {
            // No text transformation engine is supplied.
            get { return null; }
        }

        public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            var result = new List<ITransformer<T, IPlatformModel>>();
            // This holds only when T is IDeviceController or a type derived from it. For every
            // other T, the list stays empty.
            if (typeof(IDeviceController).IsAssignableFrom(typeof(T)))
            {
                if (madaConfiguration.GenerateFiles)
                {
                    // Passes ComponentFramework, not this component, as the service provider, so
                    // the transformer and its builder resolve services through the framework.
                    result.Add((ITransformer<T, IPlatformModel>)new MadaConfigTransformer(ComponentFramework));
                }
                else
                {
                    // With generation turned off, the empty list is returned and an info entry is
                    // logged for each request.
                    MessageLog.AddInfo(MadaConfigErrors.GenerateFilesNotActivated.ToString(), (object[])null);
                }
            }

            return result;
        }

        #endregion
    }
}
