using Landalia.WorkVisual.Scripting.Interactive.Control;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// The interactive editor's history (169; the editor itself is a WPF control).
    /// </summary>
    public class InteractiveHistoryTests
    {
        /// <summary>
        /// Up walks back from the newest entry (a repeat is kept once), Down walks forward and past the newest gives
        /// back what was typed before.
        /// </summary>
        [Fact]
        public void HistoryWalksBackAndGivesBackTheTypedInput()
        {
            var history = new CodeHistory();
            history.Add("var a = 1;");
            history.Add("a + 1");
            history.Add("a + 1");

            Assert.Equal("a + 1", history.MoveUp("a * 2"));
            Assert.Equal("var a = 1;", history.MoveUp("a + 1"));
            Assert.False(history.CanMoveUp("var a = 1;"));
            Assert.Equal("a + 1", history.MoveDown());
            Assert.Equal("a * 2", history.MoveDown());
            Assert.False(history.CanMoveDown());
        }
    }
}
