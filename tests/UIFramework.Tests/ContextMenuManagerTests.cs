using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Xunit;

namespace UIFramework.Tests
{
    public class ContextMenuManagerTests
    {
        /// <summary>
        /// A named menu of the section "Syritia.UIFramework.ContextMenus" is made anew at each request: its items carry
        /// the display name and state of their commands ("-" a separator, a command no component offers left out),
        /// items a caller added to an earlier one are not in it; a click on an enabled item runs its command in the
        /// menu's window context, one on a disabled item does nothing.
        /// </summary>
        [Fact]
        public void ConfiguredMenuIsMadeAnewWithTheStatesOfItsCommands()
        {
            string config = Configs.FromProgramConfig(
                "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
                new[] { "<Syritia.UIFramework.ContextMenus type=\"Syritia.UIFramework.ContextMenuConfiguration, Syritia.UIFramework\"><ContextMenu Name=\"Tests.Menu\"><MenuItem Command=\"Tests.Generate\" /><MenuItem Command=\"-\" /><MenuItem Command=\"Tests.Deploy\" /><MenuItem Command=\"Tests.Missing\" /></ContextMenu></Syritia.UIFramework.ContextMenus>" },
                "UIFramework.Tests.MenuCommandsComponent, UIFramework.Tests");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetDirectoryName(config), "user.config")) { UserInteractive = false })
            {
                framework.Init();
                var menus = framework.GetService<ISyritiaContextMenuManager2>();

                ISyritiaContextMenu2 menu = menus.GetContextMenu("Tests.Menu");
                Assert.Equal(new[] { "Generate project", "-", "Tests.Deploy" }, menu.Items.Select(i => i.DisplayName));
                Assert.Equal(new[] { "Tests.Generate", null, "Tests.Deploy" }, menu.Items.Select(i => i.CommandName));
                Assert.Equal(new[] { CommandStates.Enabled, CommandStates.Disabled }, new[] { menu.Items[0].Status, menu.Items[2].Status });
                menu.Items.Add(menu.CreateMenuItem());
                Assert.Equal(3, menus.GetContextMenu("Tests.Menu").Items.Count);
                Assert.Empty(menus.GetContextMenu("Tests.Other").Items);

                MenuCommandsComponent.Executed = null;
                ((SyritiaContextMenuItem)menu.Items[2]).PerformClick();
                Assert.Null(MenuCommandsComponent.Executed);
                ((SyritiaContextMenuItem)menu.Items[0]).PerformClick();
                Assert.Equal("Tests.Generate@Tests.Menu", MenuCommandsComponent.Executed);
            }
        }
    }
}
