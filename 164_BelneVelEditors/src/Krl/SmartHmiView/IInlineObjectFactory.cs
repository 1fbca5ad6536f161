/*
 * Builds a WPF element for an AvalonEdit folding section with a given inline object handler.
 */
using System.Windows;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Krl.SmartHmiView
{
    public interface IInlineObjectFactory
    {
        UIElement Create(FoldingSection foldingSection, IInlineObject handler);
    }
}
