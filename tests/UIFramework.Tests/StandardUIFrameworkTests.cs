/*
 * Opens the standard windowed user interface with a test component. It checks menus, command
 * states and execution, both through menu items and through the command manager interface. The
 * main form is fetched before the framework is built and initialized. Application.DoEvents after
 * Show, ShowDropDown and Refresh lets the queued window messages run, so Loaded, the menu items
 * and the screen contents are in place before each check.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace UIFramework.Tests
{
    public class StandardUIFrameworkTests
    {
        /// <summary>
        /// The main window opens with a File menu and a menu per component holding its commands; a click runs the
        /// command in the main menu's window context, a disabled command's item is disabled. Saves a screenshot of the
        /// open menu to /tmp/mainform.png.
        /// </summary>
        [Fact]
        public void MainWindowShowsTheCommandsOfTheComponentsInItsMenus()
        {
            string config = Configs.FromProgramConfig(
                "Syritia.StandardUI.StandardUIFramework, Syritia.StandardUIImpl",
                "UIFramework.Tests.MenuCommandsComponent, UIFramework.Tests");
            Form mainForm = StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetDirectoryName(config), "user.config")))
            {
                framework.Init();
                var ui = framework.GetService<IUIFramework2>();
                int loaded = 0;
                // The handler is attached after Init but before Show, so the count of one shows
                // that showing the form raised Loaded once.
                ui.Loaded += (s, e) => loaded++;
                mainForm.Show();
                Application.DoEvents();

                Assert.Equal(1, loaded);
                Assert.Equal("ProjectGeneratorConsole", mainForm.Text);
                // A File menu comes first, then one menu named after the component that holds its
                // commands.
                Assert.Equal(new[] { "&File", "MenuCommandsComponent" }, mainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                var menu = (ToolStripMenuItem)mainForm.MainMenuStrip.Items[1];
                menu.ShowDropDown();
                Application.DoEvents();
                Assert.Equal(new[] { "Generate project", "Tests.Deploy" }, menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                // The second command is disabled, so its item is disabled too; the command manager
                // reports the same state further down.
                Assert.Equal(new[] { true, false }, menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Enabled));

                using (var bitmap = new Bitmap(mainForm.Width, mainForm.Height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    mainForm.Refresh();
                    Application.DoEvents();
                    // CopyFromScreen copies whatever pixels lie at the form's screen location, so
                    // the form has to be shown there for the picture to contain it.
                    graphics.CopyFromScreen(mainForm.Location, Point.Empty, bitmap.Size);
                    bitmap.Save("/tmp/mainform.png", ImageFormat.Png);
                }

                menu.HideDropDown();
                // The static field is cleared first, so the check below sees only this click.
                MenuCommandsComponent.Executed = null;
                menu.DropDownItems[0].PerformClick();
                // The component records the command name and the window context it ran in, joined
                // by @; a menu click runs in the main menu's context.
                Assert.Equal("Tests.Generate@" + StandardUIFramework.MainMenuWindowContext, MenuCommandsComponent.Executed);

                var commands = (ISyritiaCommandManager)ui;
                Assert.Equal(CommandStates.Disabled, commands.GetCommandState("Tests.Deploy", "MainMenu"));
                Assert.False(commands.Contains("Tests.Missing"));
                // A command that was never installed is not contained, and executing it throws
                // instead of being ignored.
                Assert.Throws<SyritiaCommandNotInstalledException>(() => commands.Execute("Tests.Missing", "MainMenu"));

                ((ToolStripMenuItem)mainForm.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
                Application.DoEvents();
                // The first item of the File menu, clicked just above, closes and disposes the
                // main form once its messages have run.
                Assert.True(mainForm.IsDisposed);
            }
        }
    }
}
