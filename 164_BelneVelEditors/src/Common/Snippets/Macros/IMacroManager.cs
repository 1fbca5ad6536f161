using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    /// <summary>
    /// Runs the macro a snippet declares on the inserted snippet.
    /// </summary>
    public interface IMacroManager
    {
        void Execute(IInsertionContext context, ICSharpCode.AvalonEdit.Snippets.Snippet snippet, MacroDescription macroDescription);
    }
}
