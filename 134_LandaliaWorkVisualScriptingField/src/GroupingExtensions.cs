/*
 * Gives the bit width of a SignalType: types of equal size share one case, so the result is always
 * 8, 16, 32 or 64, and any type not listed throws ArgumentOutOfRangeException.
 */
using System;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Extensions for grouping.
    /// </summary>
    public static class GroupingExtensions
    {
        /// <summary>
        /// Gets the length of a signal type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The length of the type.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Uknown type of this signal.</exception>
        public static int GetLength(this SignalType type)
        {
            switch (type)
            {
                case SignalType.Usint:
                case SignalType.Sint:
                case SignalType.Byte:
                    return 8;
                case SignalType.Int:
                case SignalType.Uint:
                case SignalType.Word:
                    return 16;
                // Time, Date and TimeOfDay are sized like the 32-bit integers and Real, not by a
                // separate rule.
                case SignalType.Dint:
                case SignalType.Udint:
                case SignalType.Real:
                case SignalType.Time:
                case SignalType.Date:
                case SignalType.TimeOfDay:
                case SignalType.Dword:
                    return 32;
                case SignalType.Lreal:
                case SignalType.Ulint:
                case SignalType.Lint:
                case SignalType.Lword:
                case SignalType.DateAndTime:
                    return 64;
                default:
                    // Any SignalType value without a case here, including a new member or an
                    // integer cast to the enum, throws, so each new type needs a case before it
                    // can be sized.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
