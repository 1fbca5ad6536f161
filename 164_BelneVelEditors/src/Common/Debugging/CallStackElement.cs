namespace BelneVel.Editors.Common.Debugging
{
    using System;
    using System.Windows.Media;
    using BelneVel.Editors.Common.Sidebars.IconBar;

    /// <summary>
    ///     Used to represent a program run pointer that moved up through the code by law of a CALL or UCALL
    /// </summary>
    public class CallStackElement : ISidebarElement
    {
        /// <summary>
        /// Drawn one step below the run pointer, whose ZOrder is int.MaxValue, so the pointer arrow
        /// wins when both share a line.
        /// </summary>
        public CallStackElement(int line) {
            Line = line;
            ZOrder = int.MaxValue - 1000;
        }

        public event EventHandler Changed;

        public int Column => 1;

        public ImageSource Image => DebuggerIcons.ArrowRightGrey;

        public int Line { get; }

        /// <summary>
        /// Stays visible when its line is inside a collapsed fold, so a caller position is not lost
        /// from the sidebar.
        /// </summary>
        public bool RenderWhenHiddenByFold => true;

        public ISidebar Sidebar { get; set; }

        public int ZOrder { get; }

        public void Remove() {
            Sidebar?.Remove(this);
        }

        /// <summary>
        /// Nothing in this class raises Changed itself; a derived class must call this to make the
        /// sidebar redraw.
        /// </summary>
        protected virtual void RaiseChanged() {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    #region CallStackItem

    /// <summary>
    ///     Represents a single item on the debugger call stack.
    ///     Contains the line number and an interrupt flag.
    /// </summary>
    public struct CallStackItem
    {
        /// <summary>
        ///     <c>True</c> if this item represents an interrupt trap. <c>False</c> otherwise.
        /// </summary>
        public bool Interrupt { get; set; }

        /// <summary>
        ///     Gets or sets the line property value.
        /// </summary>
        public int Line { get; set; }

        /// <summary>
        ///     Compares two call stack items.
        /// </summary>
        /// <param name="other">Another call stack item</param>
        /// <returns><c>True</c> if both items are the same</returns>
        public bool Equals(CallStackItem other) {
            // Items are equal only when both the line and the interrupt flag match.
            return Interrupt.Equals(other.Interrupt) && Line == other.Line;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            return obj is CallStackItem && Equals((CallStackItem)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode() {
            unchecked {
                // Multiplying by 397 spreads the flag's hash before it is combined with the line,
                // so the same line with and without an interrupt usually hashes differently.
                return Interrupt.GetHashCode() * 397 ^ Line;
            }
        }
    }

    #endregion
}
