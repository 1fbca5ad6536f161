/*
 * Checks that a child generation context reads typed values set on its parent and keeps its own
 * typed values from the parent. Global named values reach the root, an unknown name gives null,
 * and disposing the child removes it from the root's Children.
 */
using Landalia.Projector.ActionsCore;
using Xunit;

namespace Foundation.Tests
{
    public class GenerationContextTests
    {
        [Fact]
        public void ChildContext_SeesParentValuesAndSharesGlobalIds_UntilDisposed()
        {
            GenerationContext root = new GenerationContext();
            root.Set("controller");
            IGenerationContext child = root.CreateChildContext();
            child.Set(42);
            child.SetGlobal("robot", "KR 16");

            Assert.Equal("controller", child.Get<string>());
            // No int was set on the root, so Get gives the type's default, 0.
            Assert.Equal(0, root.Get<int>());
            Assert.Equal("KR 16", root.Get<string>("robot"));
            Assert.Null(root.Get<string>("unknown"));

            child.Dispose();

            Assert.Empty(root.Children);
        }
    }
}
