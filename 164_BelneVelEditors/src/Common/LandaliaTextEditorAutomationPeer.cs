/*
 * Exposes the text editor through the UI Automation Value pattern and also uses that pattern as a
 * small command channel. Writing a fixed marker string arms a flag, the next written value runs as
 * a semicolon-separated command (Select, GetSelection or GetDebuggerPosition), and the command
 * stores a result that the next read of Value returns once and then clears. When no result is
 * pending, reads return the whole editor text and ordinary writes replace it.
 */
using System;
using System.Drawing;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Peers;
using System.Text;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Debugging;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace BelneVel.Editors.Common
{
    public class LandaliaTextEditorAutomationPeer : TextEditorAutomationPeer, IValueProvider
    {
        /// <summary>
        /// command is armed by the marker and consumed by the next SetValue; result and
        /// resultAvailable hold one reply until a read of Value collects it.
        /// </summary>
        private bool command;
        private string result;
        private bool resultAvailable;

        public LandaliaTextEditorAutomationPeer(LandaliaTextEditor owner)
            : base(owner)
        {
        }



        string IValueProvider.Value
        {
            get
            {
                // A pending result is returned only once, because ResultWasSend clears it before
                // the method returns, and the following read falls back to the editor text; a null
                // or empty result comes back as null, which is how a successful Select reports.
                if (resultAvailable)
                {
                    StringBuilder builder = new StringBuilder(result);
                    ResultWasSend();
                    if (String.IsNullOrEmpty(builder.ToString()))
                    {
                        return null;
                    }
                    return builder.ToString();
                }
                return LandaliaTextEditor.Text;
            }
        }


        /// <summary>
        /// The armed flag is checked first so the command string itself never reaches the document,
        /// and a value equal to the marker is swallowed instead of being set as text.
        /// </summary>
        void IValueProvider.SetValue(string value)
        {
            if (command)
            {
                command = false;
                HandleCommand(value);
                return;
            }
            if (SetCommandFlag(value))
            {
                return;
            }
            LandaliaTextEditor.Text = value;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        private LandaliaTextEditor LandaliaTextEditor
        {
            get { return (LandaliaTextEditor)Owner; }
        }

        /// <summary>
        /// Returning this for the Value pattern is what lets automation clients reach the explicit
        /// IValueProvider members.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }
            return base.GetPattern(patternInterface);
        }

        /// <summary>
        /// Replies "start;length;text", for example "10;3;abc" when three characters are selected
        /// at offset 10, or "-1;-1;" when nothing is selected.
        /// </summary>
        private void GetSelection()
        {
            if (LandaliaTextEditor.TextArea.Selection.IsEmpty)
            {
                SetResult("-1;-1;");
            }
            else
            {
                var start = LandaliaTextEditor.SelectionStart;
                var length = LandaliaTextEditor.SelectionLength;
                string text = LandaliaTextEditor.SelectedText;
                SetResult(string.Format("{0};{1};{2}", start, length, text));
            }
        }

        private void HandleCommand(string value)
        {
            // Empty entries are dropped, so "Select;;5;3" splits the same way as "Select;5;3" into
            // three parts, and an empty value yields no parts at all.
            string[] parts = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 1)
            {
                SetResult("NoValidCommand");
                return;
            }

            string command = parts[0];
            if (command == "Select")
            {
               
                Select(parts);
            }
            else if (command == "GetSelection")
            {
                GetSelection();
            }
            else if (command == "GetDebuggerPosition")
            {
                GetDebuggerPosition();

            }
            else
            {
                SetResult("CommandNotFound");
            }
        }

        private void GetDebuggerPosition()
        {
            try
            {
                // The service lookup and the visualizer calls run inside the try; if any of them
                // throws, no result is stored and a later read returns any earlier pending result
                // or the editor text.
                IDebuggerVisualizer debuggerVisualizer = LandaliaTextEditor.GetService<IDebuggerVisualizer>();
                if (debuggerVisualizer != null)
                {
                    SetResult(string.Format("Line={0};AdvanceLine={1}", debuggerVisualizer.GetLine(), debuggerVisualizer.GetAdvanceLin()));
                }
                else
                {
                    SetResult("null");
                }
            }
            catch (Exception)
            {
            }
        }

        private void ResultWasSend()
        {
            resultAvailable = false;
            result = null;
        }

        /// <summary>
        /// Expects exactly "Select;start;length"; both numbers go through int.Parse, and any parse
        /// or selection exception becomes "UnknownError".
        /// </summary>
        private void Select(string[] parts)
        {
            if (parts.Length != 3)
            {
                SetResult("SelectRequiresTwoParameters");
                return;
            }

            try
            {
                int start = int.Parse(parts[1]);
                int length = int.Parse(parts[2]);

                // With a 10-character document, start 8 and length 5 end past the text and give
                // "IndexOutOfRange", while start 12 begins past it and gives "OffsetOutOfRange".
                if (start + length > LandaliaTextEditor.Document.TextLength)
                {
                    if (start >= LandaliaTextEditor.Document.TextLength)
                    {
                        SetResult("OffsetOutOfRange");
                    }
                    else
                    {
                        SetResult("IndexOutOfRange");
                    }
                    return;
                }
                LandaliaTextEditor.Select(start, length);
                SetResult(null);
            }
            catch (Exception)
            {
                SetResult("UnknownError");
            }
        }

        /// <summary>
        /// The marker is compared as one exact string; any other value is treated as ordinary text.
        /// </summary>
        private bool SetCommandFlag(string value)
        {
            if (value == "IUACommand{3BE40B46-48F6-49FA-B3B0-1E55023E8B0C}")
            {
                command = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites any result that has not been read yet.
        /// </summary>
        private void SetResult(string key)
        {
            resultAvailable = true;
            result = key;
        }
    }
}
