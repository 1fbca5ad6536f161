using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.AFApplicationCore;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI;
using Syritia.StandardUI;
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
        /// store, and with no solution open File.Open is enabled and File.Save is not. Saves a screenshot of the open object store menu to /tmp/mainform108.png.
        /// </summary>
        [Fact]
        public void ShippedConfigurationOpensTheMainFormWithTheCommandsOfItsComponents()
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

                    Assert.Equal("WorkVisual", mainForm.Text);
                    Assert.Equal(
                        new[] { "&File", "AFCore", "ObjectStoreUI", "UserkeybarManager", "EditCommands" },
                        mainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    var menu = (ToolStripMenuItem)mainForm.MainMenuStrip.Items[2];
                    var ui = (ObjectStoreUIComponent)framework.GetComponent("ObjectStoreUI");
                    Assert.Same(framework.GetService<IObjectStore>(), ui.ObjectStore);
                    Assert.Same(ui.ObjectStore.CatalogRegistry, ui.CatalogRegistry);

                    menu.ShowDropDown();
                    Application.DoEvents();
                    Assert.True(menu.DropDownItems["File.Open"].Enabled);
                    Assert.False(menu.DropDownItems["File.Save"].Enabled);
                    using (var bitmap = new Bitmap(mainForm.Width, mainForm.Height))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        mainForm.Refresh();
                        Application.DoEvents();
                        graphics.CopyFromScreen(mainForm.Location, Point.Empty, bitmap.Size);
                        bitmap.Save("/tmp/mainform108.png", ImageFormat.Png);
                    }

                    menu.HideDropDown();
                }
            }
            finally
            {
                StandardUIFramework.GetMainForm().Close();
                initializePaths.Invoke(null, new object[] { null });
            }
        }
    }
}
