using System.Windows.Input;
using ICSharpCode.AvalonEdit.Editing;

namespace LanviTix.TechnologyManager.Ilf.Ui
{

    public class SimInlineFormInputHandler : TextAreaStackedInputHandler
    {
        private readonly SimInlineFormHost host;

        public SimInlineFormInputHandler(TextArea textArea, SimInlineFormHost host) : base(textArea)
        {
            this.host = host;
        }

        /// <summary>
        /// Escape cancels and Return confirms; the key is handled by the editor only while the text
        /// area has focus, so focused form controls still receive it.
        /// </summary>
        public override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // These commands should be reachable by keyboard, so they are handled here.
            if (e.Key == Key.Escape)
            {
                host.CancelCommand.Execute(null);
            }
            if (e.Key == Key.Return)
            {
                host.ConfirmCommand.Execute(null);
            }

            // Arrow keys are never marked handled so the caret or the focused control can move.
            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                return;
            }

            //When no UI control has the focus, handle keyboard input.
            if (Equals(base.TextArea, Keyboard.FocusedElement))
            {
                e.Handled = true;
            }
        }



    }
}
