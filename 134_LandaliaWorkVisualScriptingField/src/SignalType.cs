/*
 * Lists the data types that a signal provider's CanGroup and GroupSignals accept as the target
 * type for grouping signals.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents all available signal types.
    /// </summary>
    public enum SignalType
    {
        /// <summary>
        /// Values are implicit and count from zero in declaration order, so Sint is 0 and Lword is
        /// 17.
        /// </summary>
        Sint,
        Usint,
        Byte,
        Int,
        Word,
        Uint,
        Dint,
        Udint,
        Real,
        Time,
        Date,
        TimeOfDay,
        Dword,
        Lint,
        Ulint,
        Lreal,
        DateAndTime,
        Lword
    }
}
