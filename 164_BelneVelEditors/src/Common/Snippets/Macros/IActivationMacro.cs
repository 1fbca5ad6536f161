/*
 * Snippet macro run on an AvalonEdit text area for a given active snippet element.
 */
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    public interface IActivationMacro
    {
        void Execute(TextArea textArea, IActiveElement activeElement);
    }
}
