/*
 * Text box that shows a value followed by a fixed unit, such as "12 mm", and lets the user edit
 * only the value part. CurrentValue and the displayed Text are kept in step in both directions:
 * RefreshText rebuilds Text from CurrentValue and Unit, while TrySetValue strips the unit suffix
 * from edited text and writes the rest to CurrentValue. The refreshText and refreshValue flags
 * break the loop between the two, since setting either property triggers the other's callback.
 * Selection, key, text input and clipboard handling keep edits out of the space-plus-unit suffix.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.CommonWpf;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public class UnitTextBox : ValueTextBox
    {
        /// <summary>
        /// Value part without the unit; a change from outside rebuilds Text through
        /// CurrentValueChanged.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty =
            DependencyProperty.Register("CurrentValue", typeof (string), typeof (UnitTextBox),
                                        new UIPropertyMetadata(string.Empty, CurrentValueChanged));

        /// <summary>
        /// Unit appended after a space; null makes the whole text editable.
        /// </summary>
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof (string), typeof (UnitTextBox),
                                        new UIPropertyMetadata(null, UnitChanged));

        /// <summary>
        /// Length of the protected suffix, the unit length plus one for the space, so 3 for " mm";
        /// set only in RefreshText and 0 without a unit.
        /// </summary>
        private int nonEditableCharLength;
        /// <summary>
        /// Cleared while ForceText writes CurrentValue, so CurrentValueChanged does not rewrite
        /// Text in the middle of its own coercion.
        /// </summary>
        private bool refreshText = true;
        /// <summary>
        /// Cleared while Text is set by code that has already updated CurrentValue, so ForceText
        /// does not write the value back a second time.
        /// </summary>
        private bool refreshValue = true;

        static UnitTextBox()
        {
            var metadata = new FrameworkPropertyMetadata
                               {
                                   CoerceValueCallback = ForceText
                               };


            // Every Text assignment on this class runs through ForceText, which reattaches the
            // unit and syncs CurrentValue.
            TextProperty.OverrideMetadata(typeof (UnitTextBox), metadata);
        }

        public UnitTextBox()
        {
            AllowDrop = false;
            // Paste and Cut report that they cannot execute and drag-drop is off, so typed input
            // and the key handlers below are the only ways the user changes the text.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, null, CancelCommand));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, null, CancelCommand));
        }

        public string CurrentValue
        {
            get { return (string) GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        public string Unit
        {
            get { return (string) GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // do not let user select a readonly character
            int pos = Text.Length - nonEditableCharLength;
            // Clamps the selection to end at the editable boundary. For "12 mm" the boundary is 5
            // - 3 = 2: a caret at 4 moves to 2, and a selection from 1 of length 3 is cut to
            // length 1.
            if (SelectionStart + SelectionLength > pos)
            {
                if (SelectionStart > pos && pos >= 0)
                {
                    SelectionStart = pos;
                }
                else
                {
                    SelectionLength = pos - SelectionStart;
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            int pos = SelectionStart;
            // Without a selection one character is removed, otherwise the whole selection. For "12
            // mm", Delete at 1 removes "2" because 1 + 1 < 5 - 2, while Delete at 2, on the space,
            // is blocked because 3 < 3 is false; the key is marked handled in both cases.
            int length = SelectionLength > 1 ? SelectionLength : 1;

            // delete selected char or char on right
            if (e.Key == Key.Delete && pos < Text.Length)
            {
                // only delete inside the editable part
                if (length <= Text.Length - nonEditableCharLength &&
                    (Unit == null ? pos + length <= Text.Length : pos + length < Text.Length - Unit.Length))
                {
                    // always prevent the control defined behavior
                    string text = Text.Remove(pos, length);
                    Text = text;
                    SelectionStart = pos;
                }

                e.Handled = true;
            }

            // delete selected char or char on left

            if (e.Key == Key.Back)
            {
                // Without a selection the character left of the caret is removed, so the position
                // steps back by one; a selected range is removed from its start.
                if (pos > 0 && SelectionLength == 0)
                {
                    pos--;
                }
                else if (pos == 0 && SelectionLength == 0)
                {
                    // prevent beep
                    e.Handled = true;
                    return;
                }

                // only delete inside the editable part
                if (length <= Text.Length - nonEditableCharLength &&
                    (Unit == null ? pos + length <= Text.Length : pos + length < Text.Length - Unit.Length))
                {
                    //always prevent the control defined behavior
                    string text = Text.Remove(pos, length);
                    Text = text;
                    SelectionStart = pos;
                }

                e.Handled = true;
            }

            // prevent space characters and new lines
            if (e.Key == Key.Space || e.Key == Key.Return || e.Key == Key.Escape)
            {
                e.Handled = true;
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (IsReadOnly)
            {
                e.Handled = true;
                return;
            }

            int pos = SelectionStart;
            int length = SelectionLength > 1 ? SelectionLength : 1;

            bool insert;

            string text = Text;

            // Insert toggled means overwrite mode: the character at the caret, or the selection,
            // is removed first, but only when the caret is left of the editable boundary, so at
            // the boundary the typed text is simply appended to the value.
            if (Keyboard.IsKeyToggled(Key.Insert))
            {
                // overwrite mode
                // remove character which will be overwritten
                if (CanInsertText(pos + 1))
                {
                    text = text.Remove(pos, length);
                }

                insert = CanInsertText(pos);

                if (insert)
                {
                    text = text.Insert(pos, e.Text);
                }
            }
            else
            {
                insert = CanInsertText(pos);
                // normal mode
                if (insert)
                {
                    if (SelectionLength > 0)
                    {
                        text = text.Remove(pos, length);
                    }

                    text = text.Insert(pos, e.Text);
                }
            }

            // TrySetValue returns true in every case, so the edit applies whenever the position
            // allowed it; refreshValue is cleared because CurrentValue has already been set from
            // this text.
            if (insert && TrySetValue(text))
            {
                refreshValue = false;
                Text = text;
                refreshValue = true;

                // increase cursor position
                SelectionStart = pos + e.Text.Length;
                SelectionLength = 0;
            }

            // Marked handled on every path, so the base control never inserts the typed text
            // itself.
            e.Handled = true;

            base.OnPreviewTextInput(e);
        }

        private static void CancelCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        private static void CurrentValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((UnitTextBox) sender).RefreshText();
        }

        private static object ForceText(DependencyObject sender, object value)
        {
            UnitTextBox textBox = (UnitTextBox) sender;

            var text = (string) value;
            // Appends the unit when it is missing: with Unit "mm", a value "12" becomes "12 mm".
            if (!string.IsNullOrEmpty(textBox.Unit) && (text == null || !text.EndsWith(textBox.Unit)))
            {
                text = (value != null ? value.ToString() : null) + " " + textBox.Unit;
            }

            // if the current value is not the same we must update it
            if (textBox.refreshValue && textBox.CurrentValue != text)
            {
                textBox.refreshText = false;
                // TrySetValue cuts nonEditableCharLength characters from the end, so "12 mm" with
                // a length of 3 stores "12".
                textBox.TrySetValue(text);
                textBox.refreshText = true;
            }

            return text;
        }

        private static void UnitChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UnitTextBox textBox = (UnitTextBox) sender;

            // Rebuilds Text and nonEditableCharLength for the new unit before the undo history is
            // cleared, so no undo step can bring back text with the previous unit.
            textBox.RefreshText();

            // delete all undo items
            textBox.UndoLimit = 0;

            // reset the UndoLimit to unlimited again
            textBox.UndoLimit = -1;
        }

        private bool CanInsertText(int position)
        {
            // True only left of the space before the unit. For "12 mm" that means positions 0 to
            // 2. Without a unit, every position up to the end of the text is allowed.
            return Unit == null ? position <= Text.Length : position < Text.Length - Unit.Length;
        }

        private void RefreshText()
        {
            if (!refreshText)
            {
                return;
            }

            // The caller's refreshValue is saved and restored in finally, so setting Text here
            // never feeds back into CurrentValue, even if an exception escapes.
            bool refresh = refreshValue;

            refreshValue = false;
            try
            {
                if (Unit != null)
                {
                    nonEditableCharLength = Unit.Length + 1;
                    Text = CurrentValue + " " + Unit;
                }
                else
                {
                    nonEditableCharLength = 0;
                    Text = CurrentValue;
                }
            }
            finally
            {
                refreshValue = refresh;
            }
        }

        private bool TrySetValue(string text)
        {
            // try to set text as new value
            if (Unit != null)
            {
                // Relies on nonEditableCharLength matching the current Unit; text shorter than
                // that length makes Substring throw ArgumentOutOfRangeException.
                CurrentValue = text.Substring(0, text.Length - nonEditableCharLength);
            }
            else
            {
                CurrentValue = text;
            }

            return true;
        }
    }
}
