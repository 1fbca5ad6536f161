/*
 * Context action that runs AvalonEdit's ConvertToUppercase command on the editor's text area, so
 * the current selection becomes upper case. The image is the shared refactoring icon.
 */
using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using static ICSharpCode.AvalonEdit.AvalonEditCommands;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Common.ContextActions.Actions
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Wandelt die textuelle Auswahl in Großbuchstaben um.
    /// </summary>
    internal class LowerCaseSelectionContextAction
        : ContextActionBase
    {
        public override object Image
        {
            get { return ContextActionImages.Refactoring; }
        }

        public override string Id
        {
            get { return "LowerCaseSelection"; }
        }

        public override string Title
        {
            get { return Resources.ConvertToUpperCase; }
        }

        public override void Execute(EditorContext context)
        {
            TextArea textArea = context.Editor.TextArea;
            // The text area is both the command parameter and the command target, so the routed
            // command acts on this editor rather than on whatever element has focus.
            ConvertToUppercase.Execute(textArea, textArea);
        }
    }
}
