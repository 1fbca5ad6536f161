/*
 * Editor component that is also a code-generation plug-in source and runs "back to model" imports
 * of ProConOS data into device controllers. Initialize creates the logger and dependency container
 * and hooks startup completion; after startup it subscribes to solution opening, and each opened
 * solution imports every controller in the cell. An import runs only for controllers that are not
 * out of date and carry a ProConOS-related option, and the NCO import also needs firmware 8.3.8 or
 * later. The BackToModel command runs the same import for the selected controller, and the open
 * command is disabled when the active controller has no such option.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.BackToModelLogic.ProConOs;
using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.BackToModelLogic.ProConOsNco;
using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
  public class ProConOsComponent : 
    WpfEditorComponent<ProConOsEditorView>,
    IProConOsComponent,
    IPlugInSource
  {
    public const string ProConOsNcoPath = "Config:\\User\\Common\\ProConOS_NCO.xml";
    public const string ResourceNameProConOsEditor = "BelneVel.SignalConnection.KrcIoAdapter.Common";
    private const string logCategory = "General";
    /// <summary>
    /// Both static versions are built on first access through their properties and then reused.
    /// </summary>
    private static Version netComSupportedVersion;
    private static Version mpStandaloneSupportedVersion;
    /// <summary>
    /// Stays null until Commands is first read, which fills it through InitializeCommands.
    /// </summary>
    private List<GlobalSyritiaCommand> commands;
    /// <summary>
    /// Created in Initialize; until then every property resolving from it returns null.
    /// </summary>
    private Container container;

    public IPlatformModel Model => null;

    /// <summary>
    /// A new empty list is returned on each read, so items added to it are not kept.
    /// </summary>
    public IList<IPostProcessor<IPlatformModel>> PostProcessors => new List<IPostProcessor<IPlatformModel>>();

    public ITransformationProfile Profile { get; set; }

    public ITextTransformationEngine TextEngine => null;

    /// <summary>
    /// Both transformers are returned only when T is IDeviceController or a type assignable to it;
    /// for any other T the list is empty.
    /// </summary>
    public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
    {
      List<ITransformer<T, IPlatformModel>> transformerList = new List<ITransformer<T, IPlatformModel>>();
      if (typeof (IDeviceController).IsAssignableFrom(typeof (T)))
      {
        ProConOsComponent component = this;
        transformerList.Add((ITransformer<T, IPlatformModel>) new ProConOsTransformer(component));
        transformerList.Add((ITransformer<T, IPlatformModel>) new ProConOsNcoTransformer(component));
      }
      return transformerList;
    }

    public ProConOsComponent()
      : base("ProConOsEditor", "MPIcon@BelneVel.TreeViews.Resources", new string[1]
      {
        "WorkspaceProgramming"
      }, true)
    {
    }

    public IAtomsServices AtomsServices => this.container?.Resolve<IAtomsServices>();

    public override string Caption
    {
      [ExcludeFromAutomaticTest]
      get => this.CommonResourceService.GetString("ProConOsEditor.Open");
    }

    public override IEnumerable Commands
    {
      get
      {
        if (this.commands == null)
          this.InitializeCommands();
        return this.commands;
      }
    }

    public IDefaultFileProvider DefaultFileProvider => this.container?.Resolve<IDefaultFileProvider>();

    public IExternalFileProvider ExternalFileProvider => this.container?.Resolve<IExternalFileProvider>();

    public IFileModelWrapperProvider FileModelWrapperProvider => this.container?.Resolve<IFileModelWrapperProvider>();

    public IMessageLogger MessageLog { get; protected set; }

    public ITransactionService TransactionService => this.container?.Resolve<ITransactionService>();

    public virtual IProConOsEditorViewModel CreateViewModel(
      IDeviceController deviceController)
    {
      // The mediator and project data come from the site with GetServiceSafe; a null controller
      // throws before the view model is built.
      return deviceController != null ? (IProConOsEditorViewModel) new ProConOsEditorViewModel(this.ObjectStore, deviceController, this.Site.GetServiceSafe<IMpMediator>(), this.Site.GetServiceSafe<IMpProjectData>(), this.MessageLog) : throw new ArgumentNullException(nameof (deviceController));
    }

    /// <summary>
    /// True when an option, or any option it requires, has an identifier starting with "PROCONOS"
    /// or "LANDALIA.PLC", ignoring case.
    /// </summary>
    public virtual bool HasValidProConOsOption([BelneVel.CoreUtil.Attributes.CanBeNull] IDeviceController deviceController)
    {
      if (deviceController == null)
        return false;
      foreach (IOptionDescription option in deviceController.Options)
      {
        // The option's own identifier and the identifiers of the options it requires are both
        // tested, so an option with a null identifier can still match through a required option
        // named, say, "ProConOS…" in any casing.
        if (option.Identifier != null && option.Identifier.StartsWith("PROCONOS", StringComparison.OrdinalIgnoreCase) || option.RequiredOptions.Any<IOptionDescription>(o => o.Identifier.StartsWith("PROCONOS", StringComparison.OrdinalIgnoreCase)) || option.Identifier != null && option.Identifier.StartsWith("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase) || option.RequiredOptions.Any<IOptionDescription>(o => o.Identifier.StartsWith("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase)))
          return true;
      }
      return false;
    }

    [ExcludeFromAutomaticTest]
    public override void Initialize()
    {
      base.Initialize();
      this.MessageLog = new MessageLogger("General", "BelneVel.SignalConnection.KrcIoAdapter.Common");
      this.container = new Container(this.ComponentFramework);
      // The solution-opened handler is attached only after startup completes, because it reaches
      // ObjectStore.Solution.
      this.ComponentFramework.StartupCompleted += new EventHandler(this.OnStartupCompleted);
    }

    private static Version NetComSupportedVersion => ProConOsComponent.netComSupportedVersion ?? (ProConOsComponent.netComSupportedVersion = new Version(8, 3, 8));

    private static Version MultiProgStandaloneSupportedVersion => ProConOsComponent.mpStandaloneSupportedVersion ?? (ProConOsComponent.mpStandaloneSupportedVersion = new Version(8, 3, 18));

    /// <summary>
    /// Version compares each component as a number: firmware "8.3.10" gives 8.3.10 ≥ 8.3.8, true;
    /// "8.3.7" gives false.
    /// </summary>
    internal static bool IsNetComSupported([JetBrains.Annotations.NotNull] Version controllerVersion) => controllerVersion != null ? controllerVersion >= ProConOsComponent.NetComSupportedVersion : throw new ArgumentNullException(nameof (controllerVersion));

    /// <summary>
    /// Same check against 8.3.18; for example 8.3.9 is below it, since 9 &lt; 18 numerically.
    /// </summary>
    internal static bool IsMpStandaloneSupported([JetBrains.Annotations.NotNull] Version controllerVersion) => controllerVersion != null ? controllerVersion >= ProConOsComponent.MultiProgStandaloneSupportedVersion : throw new ArgumentNullException(nameof (controllerVersion));

    protected override CommandStates GetOpenCommandState(
      object context,
      params object[] parameters)
    {
      CommandStates openCommandState = base.GetOpenCommandState(context, parameters);
      // Only ever narrows the base state: a state that is not already enabled is returned
      // unchanged, and an enabled state becomes Disabled when the active controller has no
      // ProConOS option.
      return (openCommandState & CommandStates.Enabled) != CommandStates.Enabled ? openCommandState : (!this.HasValidProConOsOption(this.ActiveController) ? CommandStates.Disabled : openCommandState);
    }

    /// <summary>
    /// The view model is cast through object with "as", so a result that is not a ViewModelBase
    /// becomes null.
    /// </summary>
    protected override BelneVel.Common.ViewModel.ViewModelBase GetViewModel() => (object) this.CreateViewModel(this.ActiveController) as BelneVel.Common.ViewModel.ViewModelBase;

    private CommandStates CanDoBackToModel(object context, params object[] args)
    {
      IDeviceController selectedController = this.GetSelectedController(true, args);
      // Enabled only for a resolved controller that is current and has a ProConOS option.
      return selectedController == null || selectedController.IsOutOfDate || !this.HasValidProConOsOption(selectedController) ? CommandStates.Disabled : CommandStates.Enabled;
    }

    /// <summary>
    /// Resolution order: first device controller among the arguments; otherwise the UI selection,
    /// where a ProConOs.xml external file yields its parent, a kinematic machine yields its
    /// controller, and anything else is cast to a device controller.
    /// </summary>
    private IDeviceController GetSelectedController(bool checkForProConOsFile, params object[] args)
    {
      if (args != null)
      {
        IDeviceController deviceController = args.OfType<IDeviceController>().FirstOrDefault<IDeviceController>();
        if (deviceController != null)
          return deviceController;
      }
      if (!(this.UiFramework.SelectedObject is ISelectedObject selection))
        return null;
      // The manifest parameter must equal this path exactly, with case-sensitive ordinal
      // comparison.
      if (checkForProConOsFile && selection.SelectedObject is IExternalFile externalFile && externalFile.Manifest.ActionParameter.Equals("Config:\\User\\Common\\ProConOs.xml"))
        return externalFile.Parent as IDeviceController;
      return selection.SelectedObject is IKinematicMachine kinematicMachine ? kinematicMachine.Controller : selection.SelectedObject as IDeviceController;
    }

    private void InitializeCommands()
    {
      List<GlobalSyritiaCommand> collection = new List<GlobalSyritiaCommand>()
      {
        new GlobalSyritiaCommand("ProConOsEditor.BackToModel", new GlobalSyritiaCommand.ExecuteCommandMethodWithParams(this.RunProConOsImportForSelectedController), new GlobalSyritiaCommand.CommandStateMethodWithParams(this.CanDoBackToModel))
      };
      // The component's own command is listed ahead of the base commands; every base command must
      // be a GlobalSyritiaCommand or the cast fails when AddRange enumerates it.
      IEnumerable<GlobalSyritiaCommand> globalSyritiaCommands = base.Commands.Cast<GlobalSyritiaCommand>();
      this.commands = new List<GlobalSyritiaCommand>();
      this.commands.AddRange(collection);
      this.commands.AddRange(globalSyritiaCommands);
    }

    private void OnSolutionOpened(object sender, EventArgs e) => this.RunProConOsImportForCell();

    private void OnStartupCompleted(object sender, EventArgs e) => this.ObjectStore.Solution.SolutionOpened += new EventHandler<EventArgs>(this.OnSolutionOpened);

    private void RunProConOsImportForCell(bool forceUpdate = false)
    {
      // Imports at solution open use forceUpdate false for every controller in the cell.
      foreach (IDeviceController deviceController in (IEnumerable<IDeviceController>) this.AtomsServices.TheCell.DeviceControllers)
        this.RunProConOsImportForController(deviceController, forceUpdate);
    }

    private void RunProConOsImportForController(IDeviceController controller, bool forceUpdate)
    {
      if (controller.IsOutOfDate || !this.HasValidProConOsOption(controller))
        return;
      // The standard import always runs before the NCO import, and the NCO import is skipped when
      // firmware is below 8.3.8.
      this.container.Create<ProConOsBackToModelLogic>().Run(controller, forceUpdate);
      if (!ProConOsComponent.IsNetComSupported(new Version(controller.FirmwareVersion)))
        return;
      this.container.Create<ProConOsNcoBackToModelLogic>().Run(controller, forceUpdate);
    }

    private void RunProConOsImportForSelectedController(object context, params object[] args)
    {
      IDeviceController selectedController = this.GetSelectedController(true, args);
      if (selectedController == null)
        return;
      // Forcing needs at least two arguments with the second a boolean true: args {controller,
      // true} forces, {controller} does not.
      this.RunProConOsImportForController(selectedController, args.Length >= 2 && args[1] is bool forceUpdate && forceUpdate);
    }

    /// <summary>
    /// The explicit implementations expose inherited members to callers that hold only
    /// IProConOsComponent.
    /// </summary>
    IDeviceController IProConOsComponent.ActiveController => this.ActiveController;

    IContext IProConOsComponent.ActiveControllerContext => this.ActiveControllerContext;

    Syritia.Components.ICommonResourceService2 IProConOsComponent.CommonResourceService => this.CommonResourceService;

    Syritia.Components.ISyritiaComponentFramework IProConOsComponent.ComponentFramework => this.ComponentFramework;

    Syritia.Components.ISyritiaConfigurationService IProConOsComponent.ConfigurationService => this.ConfigurationService;

    System.ComponentModel.IContainer IProConOsComponent.Container => this.Container;

    Syritia.ObjectStore.IObjectStore IProConOsComponent.ObjectStore => this.ObjectStore;

    IUIFramework2 IProConOsComponent.UiFramework => this.UiFramework;
  }
}
