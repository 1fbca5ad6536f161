/*
 * Removing two block comments from one line keeps the code between and after them; the comment
 * text is dropped and the spaces around it stay.
 */
using BelneVel.Diff.ContextMerge.Files.Comparer;
using Xunit;

namespace Diff.Tests
{
    public class BlockCommentRemoverTests
    {
        [Fact]
        public void CodeBetweenTwoBlockCommentsIsKept()
        {
            var lines = BlockCommentRemover.RemoveBlockComments(new[] { "a = 1; /* one */ b = 2; /* two */ c = 3;" }, "/*", "*/");

            Assert.Equal(new[] { "a = 1;  b = 2;  c = 3;" }, lines);
        }
    }
}
