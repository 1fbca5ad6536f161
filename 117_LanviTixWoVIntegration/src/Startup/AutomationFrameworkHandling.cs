/*
 * Starts the embedded automation framework application core when the component framework is first
 * requested, then applies WPF resource dictionaries and theme colors to the host application. The
 * constructor only subscribes to the host's MainWindowShown event. InitializeComponentFramework
 * licenses the diagram library and calls StartComponentFramework, which builds the configuration,
 * creates the core, sets static TheApplication values, runs the core, and wires up theme and
 * shutdown handling. OnMainWindowShown loads resources only if the framework was started before
 * the window appeared. The applicationCore field is the shared state: it is null before the start
 * and again after Dispose.
 */
namespace LanviTix.WoVIntegration.Startup
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Markup;
    using System.Windows.Media;
    using Syritia.Components;
    using Syritia.Components.Helpers;
    using Caliburn.Micro;
    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices.AccessRights;
    using BelneVel.CoreUtil.IO;
    using Northwoods.GoXam;
    using TelveVo.Create3D;
    using Application = System.Windows.Application;
    using Color = System.Windows.Media.Color;

    public sealed class AutomationFrameworkHandling : IDisposable
    {
        private readonly IApplication application;

        /// <summary>
        /// Passed to LanviTixConfigurationHandling as the environment name that selects config file
        /// prefixes and folders.
        /// </summary>
        private const string NameOfSimulationEnvironment = "LanviTix";

        /// <summary>
        /// Assigned inside StartComponentFramework; InitializeComponentFramework treats null as
        /// "not started yet".
        /// </summary>
        private LanviTixApplicationCore applicationCore;

        public AutomationFrameworkHandling(IApplication application)
        {
            this.application = application;
            // The handler removes itself on its first call, so resources are loaded at most once
            // per instance.
            application.MainWindowShown += this.OnMainWindowShown;
        }

        public void Dispose()
        {
            // Leaves the field null, so a later InitializeComponentFramework call starts a new
            // core.
            this.applicationCore?.Dispose();
            this.applicationCore = null;
        }

        /// <summary>
        /// Only the first call, or the first call after Dispose, licenses the diagram library and
        /// starts the framework; repeated calls return the existing core's framework.
        /// </summary>
        internal ISyritiaComponentFramework InitializeComponentFramework()
        {
            if (this.applicationCore == null)
            {
                // The license is assigned before the framework starts, so diagrams created during
                // start-up already see it.
                LicenseGoDiagram();
                this.StartComponentFramework();
            }

            return this.applicationCore.ComponentFramework;
        }

        /// <summary>
        /// Has the event handler signature so it can handle ApplicationTheme.ThemeChanged and also
        /// be called directly with null arguments. It ignores both arguments and reads the current
        /// theme colors from the application resources.
        /// </summary>
        private static void ApplyTheme(object sender, ThemeChangedEventArgs e)
        {
            Application current = Application.Current;
            // The four theme colors are spread over ten system brush keys below: background drives
            // five, foreground three, and the other two colors one each. A missing key yields
            // null, which leaves its brushes unchanged.
            object backgroundColor = current.TryFindResource("ThemeBgColor");
            object foregroundColor = current.TryFindResource("ThemeFgColor");
            object activeInputForegroundColor = current.TryFindResource("ThemeActiveInputFgColor");
            object backgroundP2Color = current.TryFindResource("ThemeBgP2Color");
            // https://msdn.microsoft.com/en-us/library/system.windows.systemcolors.aspx lists the available resource keys
            // The full list can also be found in C:\Program Files (x86)\Windows Kits\10\Include\<some version>\um\WinUser.h, see COLOR_BACKGROUND
            SetSystemColorToVcStyle(current, SystemColors.ControlBrushKey, backgroundColor);
            SetSystemColorToVcStyle(current, SystemColors.WindowBrushKey, backgroundColor);
            SetSystemColorToVcStyle(current, SystemColors.WindowFrameBrushKey, backgroundColor);
            SetSystemColorToVcStyle(current, SystemColors.ActiveCaptionBrushKey, backgroundColor);
            SetSystemColorToVcStyle(current, SystemColors.GradientActiveCaptionBrushKey, backgroundColor);
            SetSystemColorToVcStyle(current, SystemColors.ControlTextBrushKey, foregroundColor);
            SetSystemColorToVcStyle(current, SystemColors.HighlightTextBrushKey, foregroundColor);
            SetSystemColorToVcStyle(current, SystemColors.WindowTextBrushKey, foregroundColor);
            SetSystemColorToVcStyle(current, SystemColors.ActiveBorderBrushKey, activeInputForegroundColor);
            SetSystemColorToVcStyle(current, SystemColors.ControlLightBrushKey, backgroundP2Color);
        }

        /// <summary>
        /// Deletes the temp directory with its contents; it is the last step of the shutdown
        /// handler, after the core's CleanUp.
        /// </summary>
        private static void CleanTemp()
        {
            DirectoryExtended.DeleteFailSafe(ApplicationPaths.TempPath, true);
        }

        private static void LicenseGoDiagram()
        {
            Diagram.LicenseKey = "<GOXAM_LICENSE_KEY>";
        }

        /// <summary>
        /// Any failure is reported as an error message instead of being thrown, so the remaining
        /// files still load. Failures include a missing file, invalid XAML, or a root that is not a
        /// ResourceDictionary, which makes the cast throw.
        /// </summary>
        private static void LoadResourceDictionaryFile(Application current, string filePath, IMessageService messageService)
        {
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    // Appended after the existing merged dictionaries; for duplicate keys WPF uses
                    // the dictionary merged last.
                    current.Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(stream));
                }
            }
            catch (Exception exception)
            {
                messageService.AppendMessage("Error '" + exception.Message + "' loading resource file '" + filePath + "'.", MessageLevel.Error);
            }
        }

        /// <summary>
        /// Because of this order, ApplicationResources overrides SystemColors, and
        /// VCStylesAsDefault overrides both. The theme is applied afterwards, so theme color keys
        /// defined in these files can be found.
        /// </summary>
        private static void LoadWpfResources(string rootDirectory, IMessageService messageService)
        {
            Application current = Application.Current;
            LoadResourceDictionaryFile(current, Path.Combine(rootDirectory, "Resources\\SystemColors.xaml"), messageService);
            LoadResourceDictionaryFile(current, Path.Combine(rootDirectory, "Resources\\ApplicationResources.xaml"), messageService);
            LoadResourceDictionaryFile(current, Path.Combine(rootDirectory, "Resources\\VCStylesAsDefault.xaml"), messageService);

            // Apply theme colors
            ApplyTheme(null, new ThemeChangedEventArgs(string.Empty, (SolidColorBrush)null));
        }

        /// <summary>
        /// Only a boxed Color is applied; null or any other type returns early. Setting the color
        /// on a frozen brush throws. That exception is caught and reported for this key only, so
        /// the other keys are still processed.
        /// </summary>
        private static void SetSystemColorToVcStyle(Application current, ResourceKey resourceKey, object vcResource)
        {
            if (!(vcResource is Color))
            {
                return;
            }

            // The as cast gives null when the key resolves to no SolidColorBrush, and the
            // null-conditional call then does nothing.
            var sysColor = current.TryFindResource(resourceKey) as SolidColorBrush;
            try
            {
                sysColor?.SetCurrentValue(SolidColorBrush.ColorProperty, (Color)vcResource);
            }
            catch (Exception e)
            {
                IoC.Get<IMessageService>().AppendMessage($"Could not apply theme change to key: 'SystemColors.{resourceKey}'. Error: {e.Message}", MessageLevel.Error);
            }
        }

        private void OnMainWindowShown(object sender, EventArgs e)
        {
            // Removed first, so later MainWindowShown events are ignored even when the guard below
            // skips loading.
            this.application.MainWindowShown -= this.OnMainWindowShown;

            // If the window is shown before InitializeComponentFramework has run, this instance
            // never loads the resources.
            if (this.applicationCore?.ComponentFramework != null)
            {
                LoadWpfResources(TheApplication.ApplicationStartupPath, IoC.Get<IMessageService>());
            }
        }

        /// <summary>
        /// Order matters here. The core must exist before its AppDataPath is read. TheApplication
        /// values are set before Run. Framework settings, the manifest path and the theme
        /// subscription are applied only after Run returns.
        /// </summary>
        private void StartComponentFramework()
        {
            IMessageService messageService = IoC.Get<IMessageService>();
            messageService.AppendMessage("Start loading AF", MessageLevel.Info);
            var sw = new Stopwatch();
            sw.Start();
            // UiFrameworkImplType is an assembly-qualified type name whose assembly part is taken
            // from the assembly that defines LanviTixApplicationCore.
            var applicationConfiguration = new ApplicationConfiguration
            {
                IsMultiInstanceAllowed = true,
                WpfResourcesUri = null,
                UseOptionProfiles = true,
                HideMainWindow = true,
                ExternalMessageLoop = true,
                StartupSubdirectory = "WoV",
                UiFrameworkImplType = "LanviTix.WoVIntegration.Mediators.LanviTixUiFramework, " + typeof(LanviTixApplicationCore).Assembly.GetName().Name,
                ConfigurationFileHandling = new LanviTixConfigurationHandling(NameOfSimulationEnvironment)
            };

            // The core's constructor creates the OptionPackages folder under AppDataPath if needed
            // and builds the default option profile.
            this.applicationCore = new LanviTixApplicationCore(applicationConfiguration);

            // use the current product name
            TheApplication.ProductName = "WorkVisual";

            // Reads buildinfo.txt; a missing file throws and aborts the start.
            InitializeEmbeddingApplication();

            // use the custom application data path for option profile lookup
            TheApplication.ApplicationDataPath = this.applicationCore.AppDataPath;

            TheApplication.CurrentToolGuid = KnownTools.WorkVisual;
            var dummy = new TheApplication();
            // This accesses AF Application properties to make sure they are initialized correctly
            if (dummy.GetHashCode() == 0)
            {
                // This can never happen.
                throw new InvalidOperationException("Something went wrong here...");
            }

            // Use a command line which skips the AF splash screen.
            this.applicationCore.Run(new[] { "/NoSplashScreen" }, new LanviTixExceptionHandling(messageService));

            sw.Stop();
            messageService.AppendMessage($"AF loaded in {sw.Elapsed.TotalSeconds} s", MessageLevel.Info);

            this.applicationCore.ComponentFramework.UserInteractive = true;
            this.applicationCore.ComponentFramework.UICulture = CultureInfo.CurrentUICulture;
            ActivationContextHelper.SetManifestToUse(Path.Combine(TheApplication.ApplicationStartupPath, "WorkVisual.exe.manifest"));
            // Removed again only in the shutdown handler below.
            ApplicationTheme.ThemeChanged += ApplyTheme;

            // Shutdown cleanup is registered only when the host implements IShutdownNotifier;
            // otherwise CleanUp and CleanTemp are not called from here.
            if (this.application is IShutdownNotifier shutdownNotifier)
            {
                shutdownNotifier.IsAboutToShutdown += (sender, args) =>
                {
                    // Closes the main form if it is still open, then removes the theme handler,
                    // cleans up the core and deletes the temp directory, in that order.
                    if (!TheApplication.IsMainFormClosed)
                    {
                        (TheApplication.MainUIParent?.Window as Form)?.Close();
                    }

                    ApplicationTheme.ThemeChanged -= ApplyTheme;
                    this.applicationCore.CleanUp();
                    CleanTemp();
                };
            }
        }

        /// <summary>
        /// Initialize AF with embedding application data.
        /// </summary>
        private static void InitializeEmbeddingApplication()
        {
            // Returns at the first ProductName line, so a Setup Build line after it is never read;
            // among earlier Setup Build lines, the last one wins.
            foreach (string buildInfo in File.ReadAllLines(Path.Combine(PathUtility.BaseDirectory, "buildinfo.txt")))
            {
                if (buildInfo.StartsWith("Setup Build: "))
                {
                    TheApplication.EmbeddingApplicationVersion = buildInfo.Split(' ')[2];
                }

                if (buildInfo.StartsWith("ProductName: "))
                {
                    TheApplication.EmbeddingApplication = buildInfo.Substring("ProductName: ".Length);
                    return;
                }
            }
        }
    }
}
