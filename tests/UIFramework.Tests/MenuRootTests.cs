using BelneVel.Common.ApplicationServices.Menu;
using BelneVel.Common.ApplicationServices.Menu.Implementation;
using Xunit;

namespace UIFramework.Tests
{
    public class MenuRootTests
    {
        /// <summary>
        /// A path finds the item it names; a path that goes on below an item names nothing.
        /// </summary>
        [Fact]
        public void PathBelowAnItemIsNotFound()
        {
            var root = new MenuRoot("MainMenu", "MainMenu");
            var folder = new MenuFolderImpl("File", "File", true, 0);
            var item = new MenuItemImpl("Tests.Open", false, "Open", "Open", true, 0);
            folder.Children.Add(item);
            root.RootElements.Add(folder);

            Assert.True(root.TryGetChildByPath("File/Open", "/", out IMenuElement found));
            Assert.Same(item, found);
            Assert.False(root.TryGetChildByPath("File/Open/Recent", "/", out found));
            Assert.Null(found);
        }
    }
}
