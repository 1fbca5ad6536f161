/*
 * Binds a key and its Shift, Ctrl and Alt states to a callback returning bool. The Action overload
 * wraps its callback so the result is always true, while the Func<bool> overload lets the caller
 * decide the result. All values are fixed at construction.
 */
using System;
using System.Windows.Forms;

namespace Syritia.Internal.Text
{
    internal class KeyPressedAction
    {
        public KeyPressedAction(bool shiftPressed, bool ctrlPressed, bool altPressed, Keys keyPressed, Action action)
            : this(shiftPressed, ctrlPressed, altPressed, keyPressed, () => {
                action.Invoke();
                return true;
            })
        {
        }

        public KeyPressedAction(bool shiftPressed, bool ctrlPressed, bool altPressed, Keys keyPressed, Func<bool> action)
        {
            this.ShiftPressed = shiftPressed;
            this.CtrlPressed = ctrlPressed;
            this.AltPressed = altPressed;
            this.KeyPressed = keyPressed;
            this.Action = action;
        }

        public bool ShiftPressed { get; private set; }

        public bool CtrlPressed { get; private set; }

        public bool AltPressed { get; private set; }

        public Keys KeyPressed { get; private set; }

        public Func<bool> Action { get; private set; }
    }
}
