/*
 * Plugin that hooks the WorkVisual add-on into the host application. When the container creates
 * the shared part, the constructor subscribes to the main-window-shown and terminating events and
 * copies the selected controller version into the app settings. It also attaches handlers that
 * extend the General and Add-on settings pages when their views attach. Initialize registers the
 * command action items and runs the __init__.py scripts found under each option package's
 * WorkVisual folder. Startup work that needs the shown main window runs from OnMainWindowShown.
 * Framework services are fetched lazily and cached in fields.
 */
using Caliburn.Micro;
using Infragistics.Windows.DockManager;

namespace LanviTix.WoVIntegration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Xml;
    using System.Xml.Linq;

    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Mediator;
    using Syritia.Internal.Components;

    using Landalia.Logging;
    using LanviTix.ApplicationCore;
    using LanviTix.WoVIntegration.ActionItems;
    using LanviTix.WoVIntegration.Configuration;
    using LanviTix.WoVIntegration.Helpers;
    using LanviTix.WoVIntegration.MergeToolConfiguration.Views;

    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil.IO;
    using BelneVel.DeploymentPackage.OptionPackage;


    using TelveVo.Create3D;
    using TelveVo.UX;
    using TelveVo.UX.Input;
    using TelveVo.UX.Ribbon;
    using TelveVo.UX.Shared;
    using ShortcutParser = TelveVo.UX.Input.ShortcutParser;
    
    /// <summary>
    ///   The plugin for WorkVisual and LanviTix. It initializes LanviTix and WorkVisual. Mixes things up.
    /// </summary>
    [Export(typeof(IPlugin)), PartCreationPolicy(CreationPolicy.Shared)]
    public class WoVIntegrationExtension : IPlugin
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<WoVIntegrationExtension>();
        private readonly IApplication application;
        private readonly ISyritiaComponentFramework componentFramework;
        /// <summary>
        /// Cached service references, filled on first use by the lazy properties further down and
        /// null until then.
        /// </summary>
        private ISyritiaConfigurationService configurationService;
        private ISyritiaFdtContainer fdtContainer;
        private IFdtMediator2 fdtMediator;
        private ISyritiaApplicationPathService pathService;

        [ImportingConstructor]
        public WoVIntegrationExtension([Import] IApplication application,  [Import] IApplicationSettingService applicationSettingService, [Import] ISyritiaComponentFramework cf)
        {
            this.application = application;
            // Unsubscribed again in OnMainWindowShown, so the startup actions run at most once per
            // instance.
            application.MainWindowShown += this.OnMainWindowShown;

            componentFramework = cf;
            // When the component framework terminates, the whole WPF application is exited with
            // code 0.
            componentFramework.Terminating += (s, e) =>
            {
                AppLoaderHelper.ExitApp(System.Windows.Application.Current, 0);
            };

            IWorkVisualAddOnConfigurationSection configurationSection = applicationSettingService.GetSection<IWorkVisualAddOnConfigurationSection>();

            // pre 4.0 versions did not have the section, it will be created here
            if (configurationSection == null)
            {
                configurationSection = new WorkVisualAddOnConfigurationSection();
                applicationSettingService.RefreshSections();
            }

            ((IAppConfigSettings)applicationSettingService).SetAppValue("SelectedControllerVersion", configurationSection.Configuration.SelectedVersion);

            // The setting view models are gathered once and shared by the extension steps below.
            // The two page extensions in this class look up their page by Id and return early if
            // it is absent.
            List<ISettingViewModel> settingsViewModels = IoC.GetAll<ISettingViewModel>().ToList();

            ExtendOptionsAddOnPage(configurationSection, settingsViewModels);
            // Reading ConfigurationService here resolves that service through IoC during
            // construction, not through the injected cf.
            ExtendGeneralSectionSettings(configurationSection, applicationSettingService, ConfigurationService, settingsViewModels);
            GraphicsSettingsHandling.ExtendDisplaySectionSettings(settingsViewModels);
        }

        public void Initialize()
        {
            var commonResourceService2 = Utils.GetService<ICommonResourceService2>(componentFramework);
            RegisterActionItems(commonResourceService2);
            // Uses the same WorkVisual-folder lookup as the extension finder, but here it collects
            // Python init scripts instead of assemblies.
            foreach (LandaliaOptionPackage option in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.Workcell))
            {
                string optionFolder = Path.GetDirectoryName(option.Path);
                if (string.IsNullOrWhiteSpace(optionFolder))
                {
                    continue;
                }

                optionFolder = Path.Combine(optionFolder, "WorkVisual");
                if (!Directory.Exists(optionFolder))
                {
                    continue;
                }

                // AllDirectories means an __init__.py in any nested subfolder is found too.
                // Scripts run in the order Directory.GetFiles returns them.
                string[] initScripts = Directory.GetFiles(optionFolder, "__init__.py", SearchOption.AllDirectories);
                
                foreach (string file in initScripts)
                {
                    // A failing script is logged and skipped, so the remaining scripts still run.
                    try
                    {
                        Logger.Info("Executing python script '" + file + "'");
                        application.CommandManager.ExecutePythonFile(file, ScriptLanguage.Python3);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error during ExecutePythonFile '" + file + "'", ex);
                    }
                }
            }
        }

        public void Exit()
        {
        }

        /// <summary>
        /// Lazy getters: the first access resolves the service and stores it. If resolution yields
        /// null, nothing is cached and the lookup is repeated on each later access.
        /// </summary>
        private ISyritiaConfigurationService ConfigurationService => this.configurationService ?? (this.configurationService = Utils.GetAfService<ISyritiaConfigurationService>());

        private ISyritiaFdtContainer FdtContainer => this.fdtContainer ?? (this.fdtContainer = Utils.GetService<ISyritiaFdtContainer>(this.componentFramework));

        private IFdtMediator2 FdtMediator => this.fdtMediator ?? (this.fdtMediator = Utils.GetService<IFdtMediator2>(this.componentFramework));

        private ISyritiaApplicationPathService PathService => this.pathService ?? (this.pathService = Utils.GetService<ISyritiaApplicationPathService>(this.componentFramework));

        private static void AddMergeCompareToolsSection(DependencyObject generalSettingView, ISyritiaConfigurationService syritiaConfigurationService)
        {
            // Guards against adding the section a second time when the handler runs again for a
            // view that already has it.
            if (generalSettingView.FindChildren<Grid>(g => g.Name == "MergeCompareTools").Any())
            {
                return;
            }

            Grid backupSettings = generalSettingView.FindChild<Grid>(g => g.Name == "BackupSettings");
            // Needs both the BackupSettings grid and its parent Grid. If either is missing, the
            // page is left unchanged.
            if (!(backupSettings?.Parent is Grid outerMadaGrid))
            {
                return;
            }

            // Copies the BackupSettings grid by saving it to XAML and loading it back. The result
            // is a separate element tree with the same layout and styling that can be changed
            // freely.
            Grid mergeToolGrid = (Grid)XamlReader.Load(XmlReader.Create(new StringReader(XamlWriter.Save(backupSettings))));
            mergeToolGrid.Name = "MergeCompareTools";

            // The new row takes the height of the current last row, and that last row becomes
            // Auto. For example, rows [Auto, *] become [Auto, Auto, *], so the added section gets
            // the stretching row.
            RowDefinition lastDefinition = outerMadaGrid.RowDefinitions.Last();
            outerMadaGrid.RowDefinitions.Add(new RowDefinition() { Height = lastDefinition.Height });
            lastDefinition.Height = GridLength.Auto;

            // Places the copy in the row just added, the last one at index Count - 1.
            mergeToolGrid.SetValue(Grid.RowProperty, outerMadaGrid.RowDefinitions.Count - 1);
            var textBlock = mergeToolGrid.FindChild<TextBlock>();
            if (textBlock != null)
            {
                textBlock.Text = Properties.Resources.AdditionalToolsSettingsTitle;
            }

            // The Grid found inside the copy holds the cloned backup controls. It is removed, and
            // the merge-tool options view takes row 1 beneath the retitled header.
            Grid originalMadaGrid = mergeToolGrid.FindChild<Grid>();

            mergeToolGrid.Children.Remove(originalMadaGrid);

            MergeToolsOptionsView newToolConfigView = new MergeToolsOptionsView(syritiaConfigurationService);
            newToolConfigView.SetValue(Grid.RowProperty, 1);

            mergeToolGrid.Children.Add(newToolConfigView);

            outerMadaGrid.Children.Add(mergeToolGrid);
        }

        private static void ExtendGeneralSectionSettings(IWorkVisualAddOnConfigurationSection configurationSection, IApplicationSettingService settingService, ISyritiaConfigurationService syritiaConfigurationService, IEnumerable<ISettingViewModel> settingViewModels)
        {
            // Only a Screen with Id General_Options_Backstage is extended. Its handler runs on
            // every ViewAttached, and only GeneralSettingView views are changed.
            if (!(settingViewModels.FirstOrDefault(x => x.Id == "General_Options_Backstage") is Screen screen))
            {
                return;
            }

            screen.ViewAttached += (sender, args) =>
            {
                if (!(args.View is GeneralSettingView generalSettingView))
                {
                    return;
                }

                ExtendMadaSettings(generalSettingView, configurationSection, settingService, syritiaConfigurationService);
                AddMergeCompareToolsSection(generalSettingView, syritiaConfigurationService);
            };
        }

        private static void ExtendMadaSettings(DependencyObject generalSettingView, IWorkVisualAddOnConfigurationSection configurationSection, IApplicationSettingService settingService, ISyritiaConfigurationService syritiaConfigurationService)
        {
            // madaGrid is the Grid inside the MadaServiceOptions grid. Without it the page is left
            // as is.
            var madaGrid = generalSettingView.FindChild<Grid>(g => g.Name == "MadaServiceOptions").FindChild<Grid>();

            if (madaGrid == null)
            {
                return;
            }

            madaGrid.Width = 700;

            // The version list always starts with the currently selected version, so the combo box
            // can show that selection even when it is not among the suggested versions.
            EnsureControllerVersionSetting(syritiaConfigurationService, configurationSection, out var versions);

            // Adds one Auto row for the label and combo box, which are both placed in row 4.
            madaGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            // The new label copies its font size, color, wrapping and style from the first
            // existing TextBlock so that it matches the page.
            TextBlock firstTextBlock = madaGrid.FindChild<TextBlock>();

            // create new controls
            var controllerVersionTextBlock = new TextBlock
            {
                Text = Properties.Resources.ControllerVersion,
                FontSize = firstTextBlock.FontSize,
                Foreground = firstTextBlock.Foreground,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                TextWrapping = firstTextBlock.TextWrapping,
                Style = firstTextBlock.Style,
                ToolTip = Properties.Resources.ControllerVersionToolTip
            };
            controllerVersionTextBlock.SetValue(Grid.RowProperty, 4);

            ComboBox firstComboBox = madaGrid.FindChild<ComboBox>();
            // The existing first ComboBox is put in column 2, the same column as the new version
            // combo box.
            firstComboBox.SetValue(Grid.ColumnProperty, 2);

            var controllerVersionComboBox = new ComboBox
            {
                ItemsSource = versions,
                SelectedValue = configurationSection.Configuration.SelectedVersion,
                Style = firstComboBox.Style
            };
            controllerVersionComboBox.SetValue(Grid.RowProperty, 4);
            controllerVersionComboBox.SetValue(Grid.ColumnProperty, 2);

            // On each selection change, the choice is written to the section and mirrored into
            // SelectedControllerVersion, the same key the constructor sets. The section is then
            // refreshed in the setting service. A non-string SelectedValue is stored as null.
            controllerVersionComboBox.SelectionChanged += (o, eventArgs) =>
            {
                configurationSection.Configuration.SelectedVersion = controllerVersionComboBox.SelectedValue as string;

                ((IAppConfigSettings)settingService).SetAppValue("SelectedControllerVersion", configurationSection.Configuration.SelectedVersion);
                settingService.RefreshSection(configurationSection);
            };


            // insert new controls into layout
            madaGrid.Children.Add(controllerVersionTextBlock);
            madaGrid.Children.Add(controllerVersionComboBox);
        }

        private static void EnsureControllerVersionSetting(ISyritiaConfigurationService syritiaConfigurationService, IWorkVisualAddOnConfigurationSection configurationSection, out List<string> versions)
        {
            versions = new List<string> {configurationSection.Configuration.SelectedVersion};

            // If the configuration is missing or is not a ControllerVersionConfiguration array,
            // the list keeps only the selected version.
            var readVersions = syritiaConfigurationService.ReadConfiguration("BelneVel.DeviceController.SuggestedVersions") as ControllerVersionConfiguration[];

            if (readVersions == null)
            {
                return;
            }

            // Keeps entries whose KrcType is KRC4 or starts with KRC5. Each SuggestedVersions
            // string is a list separated by commas and/or spaces.
            var krc5Versions = readVersions.Where(c => c.KrcType == "KRC4" || c.KrcType.StartsWith("KRC5")).Select(v => v.SuggestedVersions).ToList();
            
            foreach (string krcVersions in krc5Versions)
            {
                // For example, "8.6, 8.7" splits into 8.6 and 8.7. Versions already in the list,
                // including the selected one, are not added again.
                foreach (string version in krcVersions.Split(new [] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!versions.Contains(version))
                    {
                        versions.Add(version);
                    }
                }
            }

            // Sorted with the default string comparison and then reversed, so the order is
            // descending as text, not as numbers. For example, 8.10, 8.6, 8.7 becomes 8.7, 8.6,
            // 8.10.
            versions.Sort();
            versions.Reverse();
        }

        private static void ExtendOptionsAddOnPage(IWorkVisualAddOnConfigurationSection section, IEnumerable<ISettingViewModel> settingViewModels)
        {
            // Applies only if the Add-on page's model is an AllActive conductor, because its Items
            // are handed to the wrapper.
            var model = settingViewModels.FirstOrDefault(x=>x.Id == "AddOn_Options_Backstage") as Conductor<object>.Collection.AllActive;

            if (model == null)
            {
                return;
            }

            // The handler is declared before it is assigned so that the lambda can unsubscribe
            // itself. The wrapper is therefore built once, on the first attach whose view is a
            // DependencyObject.
            EventHandler<ViewAttachedEventArgs> viewAttachedHandler = null;
            viewAttachedHandler = (o, args) =>
            {
                if (args.View is DependencyObject)
                {
                    // we don't need this event anymore
                    model.ViewAttached -= viewAttachedHandler;
                    var optionsAddOnWrapper = new AddOnWrappers.AllOptionsAddOnWrapper(model.Items, section, section.Configuration.IsEnabled);
                    optionsAddOnWrapper.Initialize();
                }
            };
            model.ViewAttached += viewAttachedHandler;
        }

        private static string GetDisplayName(ICommonResourceService2 resourceService, string resourceId)
        {
            // Strips every ampersand from the resource string, for example "&Save" becomes "Save".
            return resourceService.GetString(resourceId).Replace("&", string.Empty);
        }

        private static void RegisterActionItems(ICommonResourceService2 resourceService)
        {
            ICommandRegistry commandRegistry = IoC.Get<ICommandRegistry>();
            // Each entry pairs a command ID with a display name taken from resourceService.
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("Options.OpenExtensionManager", GetDisplayName(resourceService, "OpenExtensionManager")));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("KrcOnline.Deploy", GetDisplayName(resourceService, "KrcOnline.Deploy")));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("BrisaLio.File.SaveSolution", GetDisplayName(resourceService, "File.Save")));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("KrcOnline.GenerateCode", GetDisplayName(resourceService, "KrcOnline.GenerateCode"), "Configuration/GenerateCode"));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("MadaConfiguration.OpenMadaConfiguration", GetDisplayName(resourceService, "OpenMadaConfiguration")));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("MadaConfiguration.ViewComponentProposals", GetDisplayName(resourceService, "ViewComponentProposals")));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("BelneVel.OpenToolBaseManagementCommand", GetDisplayName(resourceService, "BelneVel.OpenToolBaseManagementCommand")));
            commandRegistry.RegisterActionItem(new WoVCommandInfoCaller("MadaConfiguration.OpenDriveConfiguration", GetDisplayName(resourceService, "OpenDriveConfiguration")));
            commandRegistry.RegisterActionItem(new ShowWoVControlBarCommand("SolutionView", GetDisplayName(resourceService, "SolutionView.Caption")));
            commandRegistry.RegisterActionItem(new ShowWoVControlBarCommand("BelneVel.WorkVisualCommonUI.PropertyGrid.WVPropertyGrid", GetDisplayName(resourceService, "PropertyWindow.Caption")));

            // The built-in version command is replaced only in the LanviTix environment.
            if (ConditionalExportAttribute.IsLanviTixEnvironment)
            {
                RemapGetVersionCommand(commandRegistry);
            }
        }

        private static void RemapGetVersionCommand(ICommandRegistry commandRegistry)
        {
            // Any existing GetVersionCommand is unregistered, and the own command is registered
            // either way.
            ActionItem actionItem = commandRegistry.FindItem("GetVersionCommand") as ActionItem;

            if (actionItem != null)
            {
                commandRegistry.UnRegisterActionItem(actionItem, true);
            }

            var ownGetVersionCommand = new VersionInfo.GetVersionCommand();
            commandRegistry.RegisterActionItem(ownGetVersionCommand);

            InputBindingCollection bindings = WpfApplication.MainWindow.InputBindings;

            // Removes any key binding already tied to the own command's Id, then adds a binding
            // parsed from its AttachTo. This leaves exactly one binding for that command.
            var keyBinding = bindings.OfType<KeyBinding>()
                .FirstOrDefault(k => k.Command is InputBindingTriggerEx inputBind && inputBind.Action.Id == ownGetVersionCommand.Id);
            if (keyBinding != null)
            {
                bindings.Remove(keyBinding);
            }

            bindings.Add(ShortcutParser.ParseKeybinding(ownGetVersionCommand.AttachTo, ownGetVersionCommand));
        }

        private void DoStartupActions()
        {
            // A missing or differently typed StartupConfiguration falls back to a new default
            // instance.
            StartupConfiguration startupConfiguration = ConfigurationService.ReadConfiguration("StartupConfiguration") as StartupConfiguration ??
                new StartupConfiguration();

            // The catalog scan check and the graphics check run on every startup, whether or not
            // the path-dependent reset happened.
            bool didResetPathDependentSettings = this.ResetPathDependentSettings();
            this.HandleAutoCatalogScan();
            GraphicsSettingsHandling.CheckGraphicsSettings();

            // LastStartupPath is written and the user configuration saved only when a reset
            // actually took place.
            if (!didResetPathDependentSettings)
            {
                return;
            }

            startupConfiguration.LastStartupPath = TheApplication.ApplicationStartupPath;
            ConfigurationService.WriteConfiguration("StartupConfiguration", startupConfiguration);
            ((ISyritiaConfigurationManagementService)ConfigurationService).SaveUserConfiguration();
        }

        private void HandleAutoCatalogScan()
        {
            // The scan is skipped only when no new DTM is installed, this is not the first run
            // after install and the catalog already holds types. If any one of these fails, the
            // scan runs.
            if (!this.FdtMediator.IsNewDTMInstalled() && !TheApplication.IsFirstRunAfterInstall && this.FdtContainer.DtmCatalog.DtmTypes.Count > 0)
            {
                return;
            }

            ICommandRegistry commandRegistry = IoC.Get<ICommandRegistry>();
            IActionItem actionItem = commandRegistry.FindItem(PerformDtmCatalogScan.ActionId);
            actionItem.Execute();
        }

        private void OnMainWindowShown(object sender, EventArgs e)
        {
            // Unsubscribes first so that the startup actions run only once, even if the event
            // fires again.
            this.application.MainWindowShown -= this.OnMainWindowShown;

            this.DoStartupActions();
        }

        private bool ResetPathDependentSettings()
        {
            // When running from the same path as last time, nothing is deleted and false is
            // returned, which also skips saving the startup configuration.
            if (TheApplication.IsRunningFromSamePathAsLastTime)
            {
                return false;
            }

            // Deletes cached device icons, the GSDML summary, the DTM catalog file and the ESI
            // cache under the current application paths.
            DirectoryExtended.DeleteFailSafe(Path.Combine(this.PathService.GetPath("DeviceDescriptions"), "DeviceIcons"), true);
            FileExtended.DeleteIfExisting(Path.Combine(this.PathService.GetPath("DeviceDescriptions"), "GSDML.Summary.xml"), true);
            FileExtended.DeleteIfExisting(Path.Combine(this.PathService.GetPath("ApplicationData"), "DTMCatalog.dat"), true);
            FileExtended.DeleteIfExisting(Path.Combine(this.PathService.GetPath("ApplicationData"), "ESICache.xml"), true);

            return true;
        }
    }
}
