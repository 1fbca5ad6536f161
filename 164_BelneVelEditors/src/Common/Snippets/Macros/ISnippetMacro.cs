/*
 * Snippet macro run with an AvalonEdit insertion context and the AvalonEdit snippet being
 * inserted.
 */
using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    public interface ISnippetMacro
    {
        void Execute(IInsertionContext context, Snippet snippet);
    }
}
