using System;
using System.Globalization;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common.Enums;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Helper class to handle signal connection business and data type issues
    /// </summary>
    [System.CLSCompliant(false)]
    public static class ConversionHelper
    {
        /// <summary>
        /// Get the predefined resource list GUID for the given direction and signal type
        /// </summary>
        /// <param name="direction">The IO type</param>
        /// <param name="signalType">The signal type</param>
        /// <returns>The predefined resource list GUID</returns>
        public static PredefinedResourceList GetPredefinedResourceList(IOType direction, SignalType signalType)
        {
            // Any direction other than In or Out, and any signal type other than Digital, Analog
            // or Binary, falls through to the exception.
            switch (direction)
            {
                case IOType.In:
                    switch (signalType)
                    {
                        case SignalType.Digital:
                            return PredefinedResourceList.DigitalInputList;

                        case SignalType.Analog:
                            return PredefinedResourceList.AnalogInputList;

                        case SignalType.Binary:
                            return PredefinedResourceList.IecBinaryInputList;
                    }

                    break;

                case IOType.Out:
                    switch (signalType)
                    {
                        case SignalType.Digital:
                            return PredefinedResourceList.DigitalOutputList;

                        case SignalType.Analog:
                            return PredefinedResourceList.AnalogOutputList;

                        case SignalType.Binary:
                            return PredefinedResourceList.IecBinaryOutputList;
                    }

                    break;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Check if IEC type is a signed type
        /// </summary>
        /// <param name="type">The IEC type</param>
        /// <returns>True if signed, otherwise false</returns>
        public static bool IsSigned(IecType type)
        {
            // REAL and LREAL count as signed. Types outside both lists throw instead of returning
            // false.
            switch (type)
            {
                case IecType.BOOL:
                case IecType.BYTE:
                case IecType.DATE:
                case IecType.DATE_AND_TIME:
                case IecType.DWORD:
                case IecType.LWORD:
                case IecType.STRING:
                case IecType.TIME:
                case IecType.TIME_OF_DAY:
                case IecType.UDINT:
                case IecType.UINT:
                case IecType.ULINT:
                case IecType.USINT:
                case IecType.WORD:
                    return false;

                case IecType.DINT:
                case IecType.INT:
                case IecType.LINT:
                case IecType.SINT:
                case IecType.REAL:
                case IecType.LREAL:
                    return true;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, "Invalid IEC type: {0}", type));
            }
        }

        /// <summary>
        /// Get the Io category for the given signal type and IO type.
        /// </summary>
        /// <param name="signalType">The signal type.</param>
        /// <param name="direction">The IO type</param>
        /// <returns>The Io category.</returns>
        [return: CanBeUnknown]
        public static IoCategory GetIoCategory([CanBeUnknown] SignalType signalType, [CanBeUnknown] IOType direction)
        {
            // Binary and Unknown signal types, and directions other than In or Out, give Unknown
            // instead of throwing.
            switch (signalType)
            {
                case SignalType.Digital:
                    switch (direction)
                    {
                        case IOType.In:
                            return IoCategory.DigitalIn;

                        case IOType.Out:
                            return IoCategory.DigitalOut;
                    }

                    break;

                case SignalType.Analog:
                    switch (direction)
                    {
                        case IOType.In:
                            return IoCategory.AnalogIn;

                        case IOType.Out:
                            return IoCategory.AnalogOut;
                    }

                    break;
            }

            return IoCategory.Unknown;
        }

        /// <summary>
        /// Get the IO category for the signal.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>The Io category.</returns>
        /// <exception cref="System.ArgumentException"><paramref name="signal"/> is invalid.</exception>
        public static IoCategory GetIoCategory(IKrcSignal signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }

            // Analog is tested before digital, so a signal implementing both interfaces is
            // categorized as analog. InOut and other directions throw.
            switch (signal.IOType)
            {
                case IOType.In:
                    if (signal is IAnalogKrcSignal)
                    {
                        return IoCategory.AnalogIn;
                    }

                    if (signal is IDigitalKrcSignal)
                    {
                        return IoCategory.DigitalIn;
                    }

                    break;
                case IOType.Out:
                    if (signal is IAnalogKrcSignal)
                    {
                        return IoCategory.AnalogOut;
                    }

                    if (signal is IDigitalKrcSignal)
                    {
                        return IoCategory.DigitalOut;
                    }

                    break;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Get the width (i.e. number of bits) for an IEC type
        /// </summary>
        /// <param name="type">The IEC type</param>
        /// <returns>The IEC type width</returns>
        public static int GetBitWidth([MustNotHaveValue("DATE"), MustNotHaveValue("DATE_AND_TIME"),
                                      MustNotHaveValue("STRING"), MustNotHaveValue("TIME"),
                                      MustNotHaveValue("TIME_OF_DAY")] this IecType type)
        {
            // The date, time and string types have no fixed width here and throw.
            switch (type)
            {
                case IecType.BOOL:
                    return 1;

                case IecType.BYTE:
                case IecType.SINT:
                case IecType.USINT:
                    return 8;

                case IecType.INT:
                case IecType.WORD:
                case IecType.UINT:
                    return 16;

                case IecType.DINT:
                case IecType.DWORD:
                case IecType.REAL:
                case IecType.UDINT:
                    return 32;

                case IecType.LINT:
                case IecType.LWORD:
                case IecType.LREAL:
                case IecType.ULINT:
                    return 64;

                default:
                    throw new ArgumentException("Unsupported IEC type");
            }
        }

        /// <summary>
        /// Get the width (i.e. number of bits) for an IEC type
        /// </summary>
        /// <param name="type">The IEC type</param>
        /// <returns>The IEC type width</returns>
        public static int GetBitWidth(Syritia.Atom.IecType type)
        {
            // Values that the conversion maps to date, time, string or Unknown throw in the
            // overload above.
            return GetBitWidth(type.ToSignalConnection());
        }
        
        /// <summary>
        /// Gets the signal type for the given iec type.
        /// </summary>
        /// <param name="type">The iec type.</param>
        /// <returns>The signal type.</returns>
        [return: CanBeUnknown]
        public static SignalType GetSignalType([CanBeUnknown] IecType type)
        {
            // REAL and LREAL give Unknown here, although IsAnalog treats them as analog. Only
            // integer and bit string types are supported.
            switch (type)
            {
                case IecType.BOOL:
                case IecType.BYTE:
                case IecType.DWORD:
                case IecType.LWORD:
                case IecType.WORD:
                    return SignalType.Digital;

                case IecType.DINT:
                case IecType.INT:
                case IecType.LINT:
                case IecType.SINT:
                case IecType.UDINT:
                case IecType.UINT:
                case IecType.ULINT:
                case IecType.USINT:
                    return SignalType.Analog;

                default:
                    return SignalType.Unknown;
            }
        }

        /// <summary>
        /// Checks if the iec type is an iec type we can convert to digital or analog type.
        /// </summary>
        /// <param name="type">The iec type.</param>
        /// <returns>True if iec type is supported; otherwise false.</returns>        
        public static bool IsIecTypeSupported([CanBeUnknown] IecType type) 
        {
            return GetSignalType(type) != SignalType.Unknown;
        }

        /// <summary>
        /// Get signal contents from the given IO type
        /// </summary>
        /// <param name="direction">The IOType</param>
        /// <returns>The SignalFilters representation</returns>
        public static SignalFilters GetContentInfo([MustNotHaveValue("InOut")] IOType direction)
        {
            switch (direction)
            {
                case IOType.In:
                    return SignalFilters.Inputs;

                case IOType.Out:
                    return SignalFilters.Outputs;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, "Invalid direction: {0}", direction));
            }
        }

        /// <summary>
        /// Get the analog format for the given IEC type
        /// </summary>
        /// <param name="type">The IEC type</param>
        /// <returns>The analog format</returns>
        [return: CanBeUnknown]
        public static AnalogFormat GetAnalogFormat([CanBeUnknown] IecType type)
        {
            // Only the integer types have a format. REAL, LREAL and the bit string types give
            // Unknown.
            switch (type)
            {
                case IecType.DINT:
                case IecType.INT:
                case IecType.LINT:
                case IecType.SINT:
                    return AnalogFormat.Signed;

                case IecType.UDINT:
                case IecType.UINT:
                case IecType.ULINT:
                case IecType.USINT:
                    return AnalogFormat.Unsigned;
            }

            return AnalogFormat.Unknown;
        }

        /// <summary>
        /// Checks if iec type is supported through GetAnalogFormat
        /// </summary>
        /// <param name="type">The iec type.</param>
        /// <returns>True if SupportedInGetAnalogFormat; otherwise false.</returns>
        public static bool IsSupportedAnalogDataType([CanBeUnknown] IecType type) 
        {
            return GetAnalogFormat(type) != AnalogFormat.Unknown;
        }

        /// <summary>
        /// Check if the direction matches
        /// </summary>
        /// <param name="opposite">Set to true to require the second direction to be the opposite of the first direction.</param>
        /// <param name="direction1">The first direction</param>
        /// <param name="direction2">The second direction</param>
        /// <returns>True if directions match, otherwise false</returns>
        public static bool MatchesDirection(bool opposite, [CanBeUnknown] IOType direction1, [CanBeUnknown] IOType direction2)
        {
            // An undefined direction acts as a wildcard and matches anything, whatever the
            // opposite flag says.
            if (direction1 == IOType.None || direction2 == IOType.None)
            {
                return true;
            }

            // InOut matches any direction, both in the same and in the opposite mode.
            if (direction1 == IOType.InOut || direction2 == IOType.InOut)
            {
                return true;
            }

            if (opposite)
            {
                // Only an In/Out pair in either order counts as opposite. In with In is false
                // here.
                return (direction1 == IOType.In && direction2 == IOType.Out) ||
                       (direction1 == IOType.Out && direction2 == IOType.In);
            }
            else
            {
                return direction1 == direction2;
            }
        }

        /// <summary>
        /// Find if the element represents an analog value
        /// </summary>
        /// <param name="krcSignal">The krc signal.</param>
        /// <returns>True if analog, otherwise false</returns>
        public static bool IsAnalog(IIOSignal krcSignal)
        {
            if (krcSignal == null)
            {
                throw new ArgumentNullException("krcSignal");
            }

            return IsAnalog(krcSignal.DataType);
        }

        /// <summary>
        /// Find if the IEC type is analog
        /// </summary>
        /// <param name="type">The IEC type</param>
        /// <returns>True if analog, otherwise false</returns>
        public static bool IsAnalog(IecType type)
        {
            // Unknown explicitly gives false. Only values outside the enum reach the throwing
            // default.
            switch (type)
            {
                case IecType.Unknown:
                case IecType.BOOL:
                case IecType.BYTE:
                case IecType.DATE:
                case IecType.DATE_AND_TIME:
                case IecType.DWORD:
                case IecType.STRING:
                case IecType.WORD:
                case IecType.LWORD:
                case IecType.TIME:
                case IecType.TIME_OF_DAY:
                    return false;

                case IecType.DINT:
                case IecType.INT:
                case IecType.LINT:
                case IecType.SINT:
                case IecType.REAL:
                case IecType.LREAL:
                case IecType.USINT:
                case IecType.UINT:
                case IecType.UDINT:
                case IecType.ULINT:
                    return true;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, "Invalid IEC type: {0}", type));
            }
        }

        /// <summary>
        /// Convert to analog type
        /// </summary>
        /// <param name="type">The IEC type.</param>
        /// <returns>The analog IEC type.</returns>
        /// <exception cref="System.ArgumentException">Invalid IEC type.</exception>
        public static IecType ToAnalog(IecType type)
        {
            // Each bit string type maps to the unsigned integer of the same width, for example
            // WORD to UINT (16 bits). Integers map to themselves. BOOL, REAL, LREAL and
            // date/string types throw.
            switch (type)
            {
                case IecType.BYTE:
                    return IecType.USINT;

                case IecType.DWORD:
                    return IecType.UDINT;

                case IecType.LWORD:
                    return IecType.ULINT;

                case IecType.WORD:
                    return IecType.UINT;
                case IecType.SINT:
                case IecType.INT:
                case IecType.DINT:
                case IecType.LINT:
                case IecType.USINT:
                case IecType.UINT:
                case IecType.UDINT:
                case IecType.ULINT:
                    return type;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, "Invalid IEC type: {0}", type));
            }
        }

        /// <summary>
        /// "Converts" this IecType to an Syritia.Atom.IecType
        /// </summary>
        /// <param name="iecType">The Iec type.</param>
        /// <returns>The Syritia.Atom.IecType value.</returns>
        /// <exception cref="System.ArgumentException">Failed to convert IecType to Syritia.Atom.IecType.</exception>
        [return: CanBeUnknown]
        public static Syritia.Atom.IecType ToSyritia(this IecType iecType)
        {
            // A one-to-one mapping by name between the two enums. Any new member must be added
            // here and in ToSignalConnection, or it throws.
            switch (iecType)
            {
                case IecType.BOOL:
                    return Syritia.Atom.IecType.BOOL;

                case IecType.DINT:
                    return Syritia.Atom.IecType.DINT;

                case IecType.DWORD:
                    return Syritia.Atom.IecType.DWORD;

                case IecType.INT:
                    return Syritia.Atom.IecType.INT;

                case IecType.LINT:
                    return Syritia.Atom.IecType.LINT;

                case IecType.LWORD:
                    return Syritia.Atom.IecType.LWORD;

                case IecType.REAL:
                    return Syritia.Atom.IecType.REAL;

                case IecType.LREAL:
                    return Syritia.Atom.IecType.LREAL;

                case IecType.SINT:
                    return Syritia.Atom.IecType.SINT;

                case IecType.WORD:
                    return Syritia.Atom.IecType.WORD;

                case IecType.UDINT:
                    return Syritia.Atom.IecType.UDINT;

                case IecType.ULINT:
                    return Syritia.Atom.IecType.ULINT;

                case IecType.USINT:
                    return Syritia.Atom.IecType.USINT;

                case IecType.UINT:
                    return Syritia.Atom.IecType.UINT;

                case IecType.BYTE:
                    return Syritia.Atom.IecType.BYTE;

                case IecType.STRING:
                    return Syritia.Atom.IecType.STRING;

                case IecType.DATE:
                    return Syritia.Atom.IecType.DATE;

                case IecType.TIME:
                    return Syritia.Atom.IecType.TIME;

                case IecType.TIME_OF_DAY:
                    return Syritia.Atom.IecType.TIME_OF_DAY;

                case IecType.DATE_AND_TIME:
                    return Syritia.Atom.IecType.DATE_AND_TIME;

                case IecType.Unknown:
                    return Syritia.Atom.IecType.Unknown;
            }

            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture, "Failed to convert IecType to Syritia.Atom.IecType: {0}", iecType));
        }

        /// <summary>
        /// "Converts" this IOType to a Syritia.Atom.IOType
        /// </summary>
        /// <param name="type">The IO type</param>
        /// <returns>The Syritia.Atom.IOType value</returns>
        /// <exception cref="ArgumentException">Failed to convert IOType to Syritia.Atom.IOType</exception>
        public static Syritia.Atom.IOType ToSyritia(this IOType type)
        {
            // Undefined has no counterpart and throws.
            switch (type)
            {
                case IOType.In:
                    return Syritia.Atom.IOType.In;

                case IOType.Out:
                    return Syritia.Atom.IOType.Out;

                case IOType.InOut:
                    return Syritia.Atom.IOType.InOut;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, "Failed to convert IOType to Syritia.Atom.IOType: {0}", type));
            }
        }

        /// <summary>
        /// "Converts" this Syritia.Atom.IecType to an IecType.
        /// </summary>
        /// <param name="iecType">The Syritia.Atom.Iec type.</param>
        /// <returns>The IecType value.</returns>
        /// <exception cref="System.ArgumentException">Failed to convert Syritia.Atom.IecType to IecType.</exception>
        [return: CanBeUnknown]
        public static IecType ToSignalConnection(this Syritia.Atom.IecType iecType)
        {
            switch (iecType)
            {
                case Syritia.Atom.IecType.BOOL:
                    return IecType.BOOL;

                case Syritia.Atom.IecType.DINT:
                    return IecType.DINT;

                case Syritia.Atom.IecType.DWORD:
                    return IecType.DWORD;

                case Syritia.Atom.IecType.INT:
                    return IecType.INT;

                case Syritia.Atom.IecType.LINT:
                    return IecType.LINT;

                case Syritia.Atom.IecType.LWORD:
                    return IecType.LWORD;

                case Syritia.Atom.IecType.REAL:
                    return IecType.REAL;

                case Syritia.Atom.IecType.LREAL:
                    return IecType.LREAL;

                case Syritia.Atom.IecType.SINT:
                    return IecType.SINT;

                case Syritia.Atom.IecType.WORD:
                    return IecType.WORD;

                case Syritia.Atom.IecType.UDINT:
                    return IecType.UDINT;

                case Syritia.Atom.IecType.ULINT:
                    return IecType.ULINT;

                case Syritia.Atom.IecType.USINT:
                    return IecType.USINT;

                case Syritia.Atom.IecType.UINT:
                    return IecType.UINT;

                case Syritia.Atom.IecType.BYTE:
                    return IecType.BYTE;

                case Syritia.Atom.IecType.STRING:
                    return IecType.STRING;

                case Syritia.Atom.IecType.DATE:
                    return IecType.DATE;

                case Syritia.Atom.IecType.TIME:
                    return IecType.TIME;

                case Syritia.Atom.IecType.TIME_OF_DAY:
                    return IecType.TIME_OF_DAY;

                case Syritia.Atom.IecType.DATE_AND_TIME:
                    return IecType.DATE_AND_TIME;

                case Syritia.Atom.IecType.Unknown:
                    return IecType.Unknown;
            }

            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture, "Failed to convert Syritia.Atom.IecType to IecType: {0}", iecType));
        }

        /// <summary>
        /// "Converts" this Syritia.Atom.IOType to a IOType
        /// </summary>
        /// <param name="type">The IO type</param>
        /// <returns>The IOType value</returns>
        /// <exception cref="ArgumentException">Failed to convert Syritia.Atom.IOType to IOType</exception>
        public static IOType ToSignalConnection(this Syritia.Atom.IOType type)
        {
            switch (type)
            {
                case Syritia.Atom.IOType.In:
                    return IOType.In;

                case Syritia.Atom.IOType.Out:
                    return IOType.Out;

                case Syritia.Atom.IOType.InOut:
                    return IOType.InOut;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, "Failed to convert Syritia.Atom.IOType to IOType: {0}", type));
            }
        }

        /// <summary>
        /// Get the exclusive end index for this signal
        /// </summary>
        /// <param name="signal">The KRC signal</param>
        /// <returns>The exclusive end index for this signal</returns>
        public static uint GetExclusiveEndIndex(IIndexedKrcSignal signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }

            // The index plus the bit width. An index of 8 with a 16-bit signal gives 24, the first
            // index past the signal.
            return (uint)(signal.Index + ConnectionHelper.GetBitWidth(signal));
        }

        /// <summary>
        /// Get the reverse direction (e.g. for an In it returns Out and vice versa)
        /// </summary>
        /// <param name="ioType">Type of the io.</param>
        /// <returns>The opposite direction</returns>
        public static IOType Reverse(this IOType ioType)
        {
            // InOut is its own reverse. Undefined throws.
            switch (ioType)
            {
                case IOType.In:
                    return IOType.Out;

                case IOType.Out:
                    return IOType.In;

                case IOType.InOut:
                    return IOType.InOut;

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets the calibration factor to use for this data type (2^bits, unsigned, 2^bits/2 in signed case -1)
        /// </summary>
        /// <param name="bitLength">The width of the signal</param>
        /// <param name="signed">Whether vector is signed.</param>
        /// <returns>The calibration factor</returns>
        public static ulong GetCalibrationFactor(int bitLength, bool signed)
        {
            // A shift count on a ulong only uses its low 6 bits, so 1 << 64 would give 1, not
            // 2^64. Widths of 64 and more therefore return the type's maximum directly.
            if (bitLength >= 64)
            {
                return signed ? long.MaxValue : ulong.MaxValue;
            }

            ulong calibrationFactor = 1;
            // 2^bitLength. For example, 16 gives 65536 and BOOL's 1 gives 2.
            calibrationFactor <<= bitLength;

            if (signed)
            {
                // A signed range has half as many positive values. For 16 bits, 65536 becomes
                // 32768.
                calibrationFactor >>= (1);   // Divide by 2
            }

            // Converts the count of values into the largest value. 16 bits unsigned gives 65535
            // and signed gives 32767; BOOL gives 1.
            calibrationFactor = calibrationFactor - 1;

            return calibrationFactor;
        }

        /// <summary>
        /// Gets the calibration factor to use for this data type (2^bits, unsigned, 2^bits/2 in signed case -1)       
        /// </summary>
        /// <param name="dataType">The IEC type</param>
        /// <returns>The calibration factor</returns>
        /// <exception cref="System.ArgumentException">Unsupported IEC type</exception>  
        public static ulong GetCalibrationFactor(IecType dataType)
        {
            // REAL counts as signed and 32 bits wide, so it gives 2147483647. DATE, TIME, STRING
            // and similar types throw in GetBitWidth before IsSigned is reached.
            return GetCalibrationFactor(GetBitWidth(dataType), IsSigned(dataType));
        }

        /// <summary>
        /// Gets the calibration factor to use for this data type (2^bits, unsigned, 2^bits/2 in signed case -1)
        /// </summary>
        /// <param name="counterSignal">The counter signal</param>
        /// <returns>The calibration factor</returns>
        /// <exception cref="System.ArgumentException">Unsupported IEC type</exception>       
        public static ulong GetCalibrationFactor(IIOSignal counterSignal)
        {
            // The width comes from ConnectionHelper, not from the IEC type, so it can differ from
            // GetBitWidth(DataType).
            return GetCalibrationFactor(ConnectionHelper.GetBitWidth(counterSignal),
                                        ConversionHelper.IsSigned(counterSignal.DataType));
        }

        /// <summary>
        /// Parse the value of a value type with the corresponding iec type.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <param name="value">The value to parse.</param>
        /// <returns>The parsed value.</returns>
        /// <exception cref="System.InvalidOperationException">Iec type not supported.</exception>
        /// <exception cref="System.ArgumentException">Invalid string format for iec type.</exception>
        /// <exception cref="System.OverflowException">Invalid string format for iec type.</exception>
        /// <exception cref="System.FormatException">Invalid string format for iec type.</exception>
        public static object Parse(this IecType dataType, string value)
        {
            // This check runs before the type switch, so a null or empty value gives null for
            // every type, even unsupported ones.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // The boxed CLR type depends on the IEC type. For example, INT gives a short and DWORD
            // gives a uint, so callers must unbox to the matching type. Values out of range throw
            // OverflowException.
            switch (dataType)
            {
                case IecType.BOOL:
                    return bool.Parse(value);

                case IecType.BYTE:
                case IecType.USINT:
                    return byte.Parse(value, CultureInfo.InvariantCulture);

                // All four date and time types parse into a DateTime with invariant culture.
                case IecType.DATE:
                case IecType.DATE_AND_TIME:
                case IecType.TIME:
                case IecType.TIME_OF_DAY:
                    return DateTime.Parse(value, CultureInfo.InvariantCulture);

                case IecType.DINT:
                    return int.Parse(value, CultureInfo.InvariantCulture);

                case IecType.DWORD:
                case IecType.UDINT:
                    return uint.Parse(value, CultureInfo.InvariantCulture);

                case IecType.INT:
                    return short.Parse(value, CultureInfo.InvariantCulture);

                case IecType.LINT:
                    return long.Parse(value, CultureInfo.InvariantCulture);

                case IecType.LREAL:
                    return double.Parse(value, CultureInfo.InvariantCulture);

                case IecType.LWORD:
                case IecType.ULINT:
                    return ulong.Parse(value, CultureInfo.InvariantCulture);

                case IecType.REAL:
                    return float.Parse(value, CultureInfo.InvariantCulture);

                case IecType.SINT:
                    return sbyte.Parse(value, CultureInfo.InvariantCulture);

                // The text is returned as is, without trimming.
                case IecType.STRING:
                    return value;

                case IecType.WORD:
                case IecType.UINT:
                    return ushort.Parse(value, CultureInfo.InvariantCulture);
            }

            // Reached for Unknown and for any value not listed above.
            throw new InvalidOperationException();
        }

        public static string GetAddressFromBitOffset(int bitOffset)
        {
            // Byte index plus the bit within that byte. For example, offset 19 gives "2.3".
            int byteOffset = bitOffset >> 3;
            int bitInByte = bitOffset % 8;
            return string.Format("{0}.{1}", byteOffset, bitInByte);
        }
    }
}
