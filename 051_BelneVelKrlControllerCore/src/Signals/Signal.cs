/*
 * Immutable snapshot of one signal: its index, type and untyped value. As a readonly struct, it is
 * copied by value when assigned or passed.
 */
namespace BelneVel.KrlController.Core.Signals
{
    public readonly struct Signal
    {
        #region Constructors and Destructors

        public Signal(int index, SignalType type, object value)
        {
            this.Index = index;
            this.Type = type;
            this.Value = value;
        }

        #endregion

        #region Public Properties

        public int Index { get; }

        public SignalType Type { get; }

        public object Value { get; }

        #endregion
    }
}
