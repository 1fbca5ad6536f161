using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    ///     Helper methods for CIP Safety handling.
    /// </summary>
    public static class CipSafetyHelpers
    {
        private const string DateTimeSnnFormat = "yyyy-MM-dd";
        private const string SnnTimeFormat = "HH:mm:ss.fff";

        /// <summary>
        ///     Gets the default value of the SNN date.
        /// </summary>
        public static string DefaultSnnDateValue => "2151-06-06";

        /// <summary>
        ///     Gets the default value of the SNN time.
        /// </summary>
        public static string DefaultSnnTimeValue => "00:00:00.000";

        /// <summary>
        ///     Gets the default value of the IPAddress value.
        /// </summary>
        public static string DefaultCipSafetyIpAddresstValue => "000.000.000.000";

        /// <summary>
        ///     Gets the default value of the CipSafetySnnInput method.
        /// </summary>
        public static CipSafetySnnInputMethod DefaultCipSafetyInputMethod => CipSafetySnnInputMethod.Formatted;

        /// <summary>
        ///     Converts a <see cref="DateTime" /> to the passed days since 1st Jan. 1972 for CIP Safety.
        /// </summary>
        /// <param name="dateTime">The input date.</param>
        /// <returns>Passed days since 1st Jan. 1972.</returns>
        public static ushort GetPassedDaysForCipSafety(DateTime dateTime)
        {
            var baseData = new DateTime(1972, 1, 1);
            // Only whole days count and the time of day is dropped, e.g. 2000-01-01 gives 10227.
            // The ushort cast does not check range, so the date must lie between 1972-01-01 and
            // 65535 days later.
            return (ushort) dateTime.Subtract(baseData).Days;
        }

        /// <summary>
        ///     Converts the number of passed days since 1st Jan. 1972 into a <see cref="DateTime" />.
        /// </summary>
        /// <param name="days">Number of passed days since 1st Jan. 1972</param>
        /// <returns><see cref="DateTime" /> based on passed days as a string</returns>
        [ExcludeFromAutomaticTest]
        public static string GetDateForCipSafety(ushort days)
        {
            var baseData = new DateTime(1972, 1, 1);
            // Inverse of GetPassedDaysForCipSafety, e.g. 10227 gives "2000-01-01". Every ushort
            // value maps to a valid date.
            return baseData.AddDays(days).ToString(DateTimeSnnFormat);
        }

        /// <summary>
        ///     Helper method to convert a class implementing <see cref="IBinaryWritableCip" /> to binary (byte array).
        /// </summary>
        /// <param name="input">The input to convert.</param>
        /// <returns>A byte representation of the data for checksum calculation.</returns>
        public static byte[] ConvertToByteArray(IBinaryWritableCip input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Disposing the writer flushes it and closes the stream. MemoryStream.ToArray still
            // returns the written bytes after that, so ToArray must stay after the using block.
            var outputStream = new MemoryStream();
            using (var writer = new BinaryWriter(outputStream))
            {
                input.WriteBinaryForChecksum(writer);
            }

            return outputStream.ToArray();
        }

        /// <summary>
        ///     Converts the milliseconds since midnight to a well formatted time string.
        /// </summary>
        /// <param name="input">
        ///     Input has to be the number of milliseconds since midnight.
        /// </param>
        /// <returns>
        ///     A valid course on Timespan to string conversion or the "not set" value if <paramref name="input" /> is the no-SNN-set value.
        /// </returns>
        [ExcludeFromAutomaticTest]
        public static string GetTimeSpanFromMilliseconds(uint input)
        {
            // The no-SNN-set sentinel becomes the not-set text instead of a time.
            if (input == SnnTimeValueData.NoSnnSetValue)
            {
                return SnnTimeValueData.SnnTimeNotSetValue;
            }

            // Example: 3723004 ms gives "01:02:03.004". Only the hours component is shown, so a
            // value of a full day or more loses its day part.
            return TimeSpan.FromMilliseconds(input).ToString(@"hh\:mm\:ss\.fff");
        }

        /// <summary>
        ///     Gets the activation code changed date from the object store.
        /// </summary>
        /// <param name="controller">Controller to read.</param>
        /// <returns>Returns the changedate.</returns>
        [ExcludeFromAutomaticTest]
        public static ushort ReadActivationCodeChangedDataFromObjectStore(IDeviceController controller)
        {
            // A missing property reads as day 0, which formats as 1972-01-01.
            return controller.PropertiesRoot.ContainsProperty("Safety/ActivationCodeChangedDate")
                ? controller.PropertiesRoot
                    .GetValue<ushort>("Safety/ActivationCodeChangedDate")
                : (ushort) 0;
        }

        /// <summary>
        ///     Gets the activation code changed time from the object store.
        /// </summary>
        /// <param name="controller">Controller to read.</param>
        /// <returns>Returns the changetime.</returns>
        [ExcludeFromAutomaticTest]
        public static uint ReadActivationCodeChangedTimeFromObjectStore(IDeviceController controller)
        {
            // A missing property reads as 0 ms, which formats as midnight.
            return controller.PropertiesRoot.ContainsProperty("Safety/ActivationCodeChangedTime")
                ? controller.PropertiesRoot
                    .GetValue<uint>("Safety/ActivationCodeChangedTime")
                : 0u;
        }

        /// <summary>
        ///     Checks if the <paramref name="version" /> is greather or equal to V8.7.
        /// </summary>
        /// <param name="version">Controllers version.</param>
        /// <returns>True when version is suitable; else false.</returns>
        [ExcludeFromAutomaticTest]
        public static bool CheckVersionForCipSafety(Version version)
        {
            // The build number is ignored here: 8.7 and 9.0 pass, 8.6 fails.
            return version.Major > 8 || (version.Major == 8 && version.Minor >= 7);
        }

        /// <summary>
        ///     Checks if the <paramref name="version" /> is greather or equal to V8.7.3.
        /// </summary>
        /// <param name="version">Controllers version.</param>
        /// <returns>True when version is suitable; else false.</returns>
        [ExcludeFromAutomaticTest]
        public static bool CheckVersionForCipSafetyIpAndInputMethod(Version version)
        {
            // Example: 8.7.3 and 8.8 pass, 8.7.2 fails. A Version built from only major and minor
            // has Build -1, so "8.7" fails here even though it passes CheckVersionForCipSafety.
            var orMinorGrThanSeven = version.Major == 8 && version.Minor > 7;
            var andMinorEqSevenAndBuildGrThanTwo = version.Major == 8
                                                   && version.Minor == 7
                                                   && version.Build >= 3;

            return version.Major > 8 || orMinorGrThanSeven || andMinorEqSevenAndBuildGrThanTwo;
        }

        /// <summary>
        ///     Input format converter for the snn date values.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="sourceFormat">Which format is set as input.</param>
        /// <param name="destFormat">Which format the output should have.</param>
        /// <returns>Converted value; when converting not working: string.empty</returns>
        [ExcludeFromAutomaticTest]
        public static string ConvertSnnDateValue(
            string value,
            CipSafetySnnInputMethod sourceFormat,
            CipSafetySnnInputMethod destFormat)
        {
            // When both formats match, the text comes back unchanged, without being parsed or
            // checked.
            if (sourceFormat == destFormat)
            {
                return value;
            }

            ushort numberOfDays;
            switch (sourceFormat)
            {
                case CipSafetySnnInputMethod.Formatted:
                    numberOfDays = ConvertSnnDateFormattedToDecimal(value);
                    break;
                case CipSafetySnnInputMethod.Hexadecimal:
                    // Accepts plain hex digits only, without a "0x" prefix. Bad or out-of-range
                    // text makes Parse throw, and nothing here catches it.
                    numberOfDays = ushort.Parse(value, NumberStyles.HexNumber);
                    break;
                case CipSafetySnnInputMethod.Decimal:
                    numberOfDays = ushort.Parse(value);
                    break;
                default:
                    // An unknown source format counts as day 0.
                    numberOfDays = 0;
                    break;
            }

            switch (destFormat)
            {
                case CipSafetySnnInputMethod.Formatted:
                    return GetDateForCipSafety(numberOfDays);
                case CipSafetySnnInputMethod.Hexadecimal:
                    // Four digits, zero-padded: 10227 gives "27F3".
                    return numberOfDays.ToString("X4");
                case CipSafetySnnInputMethod.Decimal:
                    return numberOfDays.ToString();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        ///     Input format converter for the snn time values.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="sourceFormat">Which format is set as input.</param>
        /// <param name="destFormat">Which format the output should have.</param>
        /// <returns>Converted value; when converting not working: string.Empty</returns>
        [ExcludeFromAutomaticTest]
        public static string ConvertSnnTimeValue(
            string value,
            CipSafetySnnInputMethod sourceFormat,
            CipSafetySnnInputMethod destFormat)
        {
            if (sourceFormat == destFormat)
            {
                return value;
            }

            uint numberOfMilliseconds;
            switch (sourceFormat)
            {
                case CipSafetySnnInputMethod.Formatted:
                    // The not-set text becomes the sentinel value, so it survives a switch to
                    // hexadecimal or decimal and back.
                    numberOfMilliseconds = ConvertSnnTimeFormattedToDecimal(value);
                    break;
                case CipSafetySnnInputMethod.Hexadecimal:
                    numberOfMilliseconds = uint.Parse(value, NumberStyles.HexNumber);
                    break;
                case CipSafetySnnInputMethod.Decimal:
                    numberOfMilliseconds = uint.Parse(value);
                    break;
                default:
                    numberOfMilliseconds = 0;
                    break;
            }

            switch (destFormat)
            {
                case CipSafetySnnInputMethod.Formatted:
                    return GetTimeSpanFromMilliseconds(numberOfMilliseconds);
                case CipSafetySnnInputMethod.Hexadecimal:
                    // Eight digits, zero-padded: 3723004 gives "0038CEFC".
                    return numberOfMilliseconds.ToString("X8");
                case CipSafetySnnInputMethod.Decimal:
                    return numberOfMilliseconds.ToString();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        ///     Reads the CipSafety SNN date from the ObjectStore.
        /// </summary>
        /// <param name="deviceController">The DeviceController.</param>
        /// <returns>The Date in correct format.</returns>
        [ExcludeFromAutomaticTest]
        public static string ReadCipSafetySnnDateFromObjectStore(IDeviceController deviceController)
        {
            // The stored value is either a ushort day count, which is converted to the default
            // input format, or text already in display form, which is returned as stored. A
            // missing property gives DefaultSnnDateValue.
            return deviceController.PropertiesRoot.GetValue<object>("Safety/CipSafetySnnNumberDate") is ushort
                ? deviceController.PropertiesRoot.ContainsProperty("Safety/CipSafetySnnNumberDate")
                      ? ConvertSnnDateValue(
                          deviceController.PropertiesRoot.GetValue<ushort>("Safety/CipSafetySnnNumberDate")
                              .ToString(),
                          CipSafetySnnInputMethod.Decimal,
                          DefaultCipSafetyInputMethod)
                      : DefaultSnnDateValue
                : deviceController.PropertiesRoot.ContainsProperty("Safety/CipSafetySnnNumberDate")
                    ? deviceController.PropertiesRoot.GetValue<string>("Safety/CipSafetySnnNumberDate")
                    : DefaultSnnDateValue;
        }

        /// <summary>
        ///     Reads the CipSafety SNN time from the ObjectStore.
        /// </summary>
        /// <param name="deviceController">The DeviceController.</param>
        /// <returns>The Time in correct format.</returns>
        [ExcludeFromAutomaticTest]
        public static string ReadCipSafetySnnTimeFromObjectStore(IDeviceController deviceController)
        {
            // This works like the date: a uint is converted from milliseconds, any other value is
            // returned as stored text, and a missing property gives DefaultSnnTimeValue.
            return deviceController.PropertiesRoot.GetValue<object>("Safety/CipSafetySnnNumberTime") is uint
                ? deviceController.PropertiesRoot.ContainsProperty("Safety/CipSafetySnnNumberTime")
                      ? ConvertSnnTimeValue(
                          deviceController.PropertiesRoot.GetValue<uint>("Safety/CipSafetySnnNumberTime")
                              .ToString(),
                          CipSafetySnnInputMethod.Decimal,
                          DefaultCipSafetyInputMethod)
                      : DefaultSnnTimeValue
                : deviceController.PropertiesRoot.ContainsProperty("Safety/CipSafetySnnNumberTime")
                    ? deviceController.PropertiesRoot.GetValue<string>("Safety/CipSafetySnnNumberTime")
                    : DefaultSnnTimeValue;
        }

        /// <summary>
        ///     Helper method to get the formatted IpAddress as string from uint.
        /// </summary>
        /// <param name="ipAddress">Ip Address to convert.</param>
        /// <returns>Formatted IP Address.</returns>
        [ExcludeFromAutomaticTest]
        public static string ConvertUintToIpAddressFormattedString(uint ipAddress)
        {
            return new IPAddress((uint) IPAddress.NetworkToHostOrder((int) ipAddress)).ToString();
        }

        /// <summary>
        ///     Helper method to get the uint value from a formatted IpAddress string.
        /// </summary>
        /// <param name="ipAddress">Formatted IP Address.</param>
        /// <returns>Uint value of formatted Ip Address.</returns>
        [ExcludeFromAutomaticTest]
        public static uint ConvertFormattedIpAddressToUint(string ipAddress)
        {
            return (uint) IPAddress.NetworkToHostOrder((int) IPAddress.Parse(ipAddress).Address);
        }

        /// <summary>
        ///     Converts the snnDate value from "yyyy-MM-dd" formatted string to days.
        /// </summary>
        /// <param name="value">"yyyy-MM-dd" Formatted value to conver.</param>
        /// <returns>The converted days.</returns>
        private static ushort ConvertSnnDateFormattedToDecimal(string value)
        {
            // Parsed with the invariant culture in exactly "yyyy-MM-dd", and any other layout
            // throws. Example: "2000-01-01" gives 10227.
            return GetPassedDaysForCipSafety(
                DateTime.ParseExact(value, DateTimeSnnFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Converts the snnTime value from "HH:mm:ss.fff" formatted string to milliseconds.
        /// </summary>
        /// <param name="value">"HH:mm:ss.fff" Formatted value to convert.</param>
        /// <returns>The converted milliseconds.</returns>
        private static uint ConvertSnnTimeFormattedToDecimal(string value)
        {
            // The not-set text is mapped back to the sentinel before any parsing.
            if (value == SnnTimeValueData.SnnTimeNotSetValue)
            {
                return SnnTimeValueData.NoSnnSetValue;
            }

            // A time-only format parses onto the current date. Subtracting midnight, parsed the
            // same way, leaves the time of day, e.g. "01:02:03.004" gives 3723004.
            var dateTimeToConvert =
                DateTime.ParseExact(value, SnnTimeFormat, CultureInfo.InvariantCulture);
            var baseDateTime =
                DateTime.ParseExact(DefaultSnnTimeValue, SnnTimeFormat, CultureInfo.InvariantCulture);
            return (uint) (dateTimeToConvert - baseDateTime).TotalMilliseconds;
        }
    }
}
