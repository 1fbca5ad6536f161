using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.AFApplicationCore;
using BelneVel.MadaConfig.View.AdditionalSettings;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace UIFramework.Tests
{
    public class WorkVisualMainFormTests
    {
        private const string ShippedConfig = "../../../../bin/BelneVel.WorkVisual.exe.config";

        /// <summary>
        /// Starts the components of the WinForms shell's shipped configuration as the application core does after
        /// parsing its arguments: application paths from the config, the configured UI type's main form, framework
        /// init, main form shown. The menus hold the commands of the components, the object store UI found the object
        /// store, and with no solution open File.Open is enabled and File.Save is not.
        /// </summary>
        [Fact]
        public void ShippedConfigurationOpensTheMainFormWithTheCommandsOfItsComponents()
        {
            StartShell((framework, mainForm) =>
            {
                Assert.Equal("WorkVisual", mainForm.Text);
                Assert.Equal(
                    new[] { "&File", "AFCore", "ObjectStoreUI", "UserkeybarManager", "EditCommands", "BelneVel.TreeViews.ToolMediator.ToolMediatorComponent", "WorkVisualUpdater", "MergeManager" },
                    mainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                var menu = (ToolStripMenuItem)mainForm.MainMenuStrip.Items[2];
                var ui = (ObjectStoreUIComponent)framework.GetComponent("ObjectStoreUI");
                Assert.Same(framework.GetService<IObjectStore>(), ui.ObjectStore);
                Assert.Same(ui.ObjectStore.CatalogRegistry, ui.CatalogRegistry);

                menu.ShowDropDown();
                Application.DoEvents();
                Assert.True(menu.DropDownItems["File.Open"].Enabled);
                Assert.False(menu.DropDownItems["File.Save"].Enabled);
                menu.HideDropDown();
            });
        }

        /// <summary>
        /// An editor opened in the shell as the additional settings component opens its editor (open, caption,
        /// EndInit) is a tab of the main window's document area holding its control and the current editor; closed,
        /// its Closing handler runs and the tab and the editor are gone.
        /// </summary>
        [Fact]
        public void EditorOpensAsATabHoldingItsControl()
        {
            StartShell((framework, mainForm) =>
            {
                var ui = framework.GetService<IUIFramework2>();
                var host = new EditorHost(null);
                IEditorFrame2 editor = ui.OpenEditorWindow("AdditionalSettingsEditor", host);
                editor.Caption = "[KRC1] Additional settings";
                editor.EndInit();
                int closing = 0;
                editor.Closing += (s, e) => closing++;
                Application.DoEvents();

                Assert.Same(editor, Assert.Single(ui.Editors));
                Assert.Same(editor, ui.CurrentEditor);
                var tabs = (TabControl)mainForm.Controls["Editors"];
                Assert.Same(host, tabs.SelectedTab.Controls[0]);
                Assert.Equal("[KRC1] Additional settings", tabs.SelectedTab.Text);

                editor.Close();
                Assert.Equal(1, closing);
                Assert.Empty(ui.Editors);
                Assert.Empty(tabs.TabPages);
                Assert.Null(ui.CurrentEditor);
            });
        }

        /// <summary>
        /// A panel created on the shell's status bar, as the project analysis component creates its indicator panel,
        /// shows its control in the main window's status strip.
        /// </summary>
        [Fact]
        public void StatusBarPanelShowsItsControlInTheMainWindowsStatusStrip()
        {
            StartShell((framework, mainForm) =>
            {
                ISyritiaStatusBarPanel2 panel = framework.GetService<IUIFramework2>().StatusBarPanels.CreatePanel();
                panel.Text = "Analysis";
                var indicator = new Label();
                panel.Control = indicator;

                StatusStrip statusStrip = mainForm.Controls.OfType<StatusStrip>().Single();
                var host = (ToolStripControlHost)Assert.Single(statusStrip.Items.Cast<ToolStripItem>());
                Assert.Same(indicator, host.Control);
                Assert.Equal("Analysis", panel.Text);
            });
        }

        private static void StartShell(Action<SyritiaComponentFramework, Form> test)
        {
            string folder = Path.Combine(Path.GetTempPath(), "workvisual-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string config = Path.Combine(folder, "BelneVel.WorkVisual.exe.config");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig), config);
            MethodInfo initializePaths = typeof(ApplicationPaths).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static);
            var appConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = config }, ConfigurationUserLevel.None);
            initializePaths.Invoke(null, new object[] { ApplicationPathService.Create(appConfig) });
            try
            {
                var configuration = new ApplicationConfiguration();
                Form mainForm = (Form)Type.GetType(configuration.UiFrameworkImplType, true)
                    .GetMethod(configuration.MainWindowConstructor, BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
                using (var framework = new SyritiaComponentFramework(config, Path.Combine(folder, "user.config")))
                {
                    framework.Init();
                    mainForm.Show();
                    Application.DoEvents();
                    test(framework, mainForm);
                }
            }
            finally
            {
                StandardUIFramework.GetMainForm().Close();
                initializePaths.Invoke(null, new object[] { null });
                Directory.Delete(folder, true);
            }
        }
    }
}
