namespace BelneVel.SafetyConfig.Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using CoreUtil.Attributes;
    using CoreUtil.Logging;
    using BelneVel.Common.Tracing;

    using Trace = BelneVel.Common.Tracing.PrettyTraceSource;

    /// <summary>
    ///     Class for "helper" methods without a specific context.
    /// </summary>
    public static class SCHelpers
    {
        #region Constants

        /// <summary>
        ///     Number of bits per byte.
        /// </summary>
        private const int BitsPerByte = 8;

        #endregion

        #region Static Fields

        /// <summary>
        /// The global counters by name.
        /// </summary>
        private static readonly Dictionary<string, long> GlobalCounter = new Dictionary<string, long>();

        /// <summary>
        /// The global stopwatches by name.
        /// </summary>
        private static readonly Dictionary<string, Stopwatch> GlobalStopwatches = new Dictionary<string, Stopwatch>();

        /// <summary>
        ///     Trace source
        /// </summary>
        private static readonly Trace SafetyConfigTrace = TraceSourceFactory.GetSource("SafetyConfig");

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the <see cref="PrettyTraceSource" />.
        /// </summary>
        public static Trace Trace
        {
            get
            {
                return SafetyConfigTrace;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Compares two byte arrays with each other.
        /// </summary>
        /// <param name="ba1">The byte array 1.</param>
        /// <param name="offset1">The offset of byte array 1.</param>
        /// <param name="ba2">The byte array 2.</param>
        /// <param name="offset2">The offset of byte array 2.</param>
        /// <param name="count">The count of bytes to compare.</param>
        /// <returns>if arrays have the same content</returns>
        /// <exception cref="ArgumentNullException">If an argument is null.</exception>
        /// <exception cref="ArgumentException">If an argument is different from expected data.</exception>
        public static bool ArraysEqual(byte[] ba1, int offset1, byte[] ba2, int offset2, int count)
        {
            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            if (ba1 == null)
            {
                throw new ArgumentNullException(nameof(ba1));
            }

            if (ba2 == null)
            {
                throw new ArgumentNullException(nameof(ba2));
            }

            // ReSharper restore ConditionIsAlwaysTrueOrFalse
            if (offset1 < 0)
            {
                throw new ArgumentException(nameof(offset1));
            }

            if (offset2 < 0)
            {
                throw new ArgumentException(nameof(offset2));
            }

            if (count < 0)
            {
                throw new ArgumentException(nameof(count));
            }

            // The ranges are not checked against the array lengths; reading past either array
            // throws IndexOutOfRangeException. A count of 0 always returns true.
            for (int i = 0; i < count; i++)
            {
                if (ba1[offset1 + i] != ba2[offset2 + i])
                {
                    // Stops at the first differing byte.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if a file can be deleted. This is not the case if the file is read only.
        /// </summary>
        /// <param name="filePath">The complete path to the file which should be tested.</param>
        /// <exception cref="SafetyConfigException">If file can't be written.</exception>
        public static void AssertFileWriteAccess(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            // Only the read-only attribute is checked. A file that does not exist passes.
            if (fi.Exists && fi.IsReadOnly)
            {
                throw new SafetyConfigException(string.Format(
                    CultureInfo.InvariantCulture,
                    "The file '{0}' is write protected!",
                    filePath));
            }
        }

        /// <summary>
        ///     Converts the given amount of bits to bytes.
        /// </summary>
        /// <param name="bitValue">The number of bits.</param>
        /// <returns>The number of bytes.</returns>
        [return: CanBeZero]
        public static uint BitsToBytes([CanBeZero] uint bitValue)
        {
            // amount of rounded up bytes
            uint result = bitValue / BitsPerByte;

            // round up if there are odd bits left
            return bitValue % BitsPerByte > 0 ? result + 1 : result;
        }

        /// <summary>
        ///     Converts the given amount of bits to bytes.
        /// </summary>
        /// <param name="bitValue">The number of bits.</param>
        /// <returns>The number of bytes.</returns>
        [return: CanBeZero]
        public static int BitsToBytes([CanBeZero] int bitValue)
        {
            // Rejected because integer division truncates toward zero for negatives. For valid
            // input, 17 bits gives 17 / 8 = 2 with remainder 1, so 3 bytes; 0 gives 0. The largest
            // int gives 268435456 without overflow.
            if (bitValue < 0)
            {
                throw new ArgumentException("Argument 'bitValue' must not be negative!");
            }

            // amount of rounded up bytes
            int result = bitValue / BitsPerByte;

            // round up if there are odd bits left
            return bitValue % BitsPerByte > 0 ? result + 1 : result;
        }

        /// <summary>
        ///     Checks a directory parameter value.
        /// </summary>
        /// <param name="dirParam">The given parameter value.</param>
        /// <param name="paramName">The name of the parameter.</param>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        /// <exception cref="ArgumentException">If argument has wrong length etc.</exception>
        public static void CheckDirParam(string dirParam, string paramName)
        {
            if (dirParam == null)
            {
                throw new ArgumentNullException(paramName);
            }

            // Checked separately so an empty value gets its own message instead of "does not
            // exist".
            if (dirParam.Length == 0)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "Argument '{0}' must not be empty!",
                    paramName));
            }

            // Unlike the checks above, this message uses the current culture and names the
            // directory, not the parameter.
            if (!Directory.Exists(dirParam))
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture,
                    "Directory '{0}' does not exist!",
                    dirParam));
            }
        }

        /// <summary>
        ///     Checks if the specified numeric value is infinite or NaN.
        /// </summary>
        /// <param name="value">The numeric value to check.</param>
        /// <exception cref="ArgumentException">If argument is not appropriate.</exception>
        public static void CheckDoubleValue(double value)
        {
            // Rejects both positive and negative infinity.
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                throw new ArgumentException("Argument 'value' is infinite or NaN.");
            }
        }

        /// <summary>
        ///     Converts a hexadecimal string values to the corresponding bytes.
        /// </summary>
        /// <param name="hexValue">The hexadecimal value.</param>
        /// <returns>The result byte array.</returns>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        /// <exception cref="ArgumentException">If argument has wrong length etc.</exception>
        public static byte[] ConvertFromHexString(string hexValue)
        {
            if (hexValue == null)
            {
                throw new ArgumentNullException(nameof(hexValue));
            }

            // Each byte needs exactly two digits, so empty or odd-length input is rejected before
            // parsing.
            if (hexValue.Length == 0 || (hexValue.Length % 2) != 0)
            {
                throw new ArgumentException(
                    string.Format("Length of argument '{0}' is 0 or uneven ({1}).", nameof(hexValue), hexValue.Length));
            }

            int len = hexValue.Length;
            byte[] result = new byte[len / 2];
            try
            {
                for (int i = 0; i < len; i += 2)
                {
                    // Two digits per byte, upper or lower case, e.g. "0A1f" gives { 0x0A, 0x1F }.
                    // A parse failure is rethrown as ArgumentException.
                    result[i / 2] = Convert.ToByte(hexValue.Substring(i, 2), 16);
                }
            }
            catch (FormatException e)
            {
                throw new ArgumentException("Argument 'hexValue' has no valid hexadecimal format!", e);
            }

            return result;
        }

        /// <summary>
        ///     Converts a byte array to string representation.
        /// </summary>
        /// <param name="byteArray">The byte array.</param>
        /// <returns>The string value (upper case).</returns>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        /// <exception cref="ArgumentException">If argument has wrong length etc.</exception>
        public static string ConvertToHexString(this byte[] byteArray)
        {
            if (byteArray == null)
            {
                throw new ArgumentNullException(nameof(byteArray));
            }

            // An empty array is rejected, matching ConvertFromHexString, so every accepted array
            // round-trips through both methods.
            if (byteArray.Length == 0)
            {
                throw new ArgumentException("Argument 'byteArray' must have at least one element!");
            }

            StringBuilder builder = new StringBuilder(byteArray.Length * 2);
            foreach (byte b in byteArray)
            {
                builder.AppendFormat("{0:x2}", b);
            }

            // Formats each byte in lower case, then upper-cases the whole text, e.g. { 0xAB, 0x01
            // } gives "AB01".
            return builder.ToString().ToUpperInvariant();
        }

        /// <summary>
        ///     Copies one stream to another.
        /// </summary>
        /// <param name="srcStream">The source stream.</param>
        /// <param name="destStream">The destination stream.</param>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        /// <exception cref="ArgumentException">If argument has wrong length etc.</exception>
        public static void CopyStream(Stream srcStream, Stream destStream)
        {
            if (srcStream == null)
            {
                throw new ArgumentNullException(nameof(srcStream));
            }

            if (!srcStream.CanRead)
            {
                throw new ArgumentException("Can't read srcStream.");
            }

            if (destStream == null)
            {
                throw new ArgumentNullException(nameof(destStream));
            }

            if (!destStream.CanWrite)
            {
                throw new ArgumentException("Can't write destStream.");
            }

            // Copies from the current position of the source to its end. Neither stream is
            // rewound, flushed or closed.
            byte[] buffer = new byte[4096];
            int bytesRead;

            // Read returns 0 only at the end of the stream, which ends the loop.
            while ((bytesRead = srcStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                destStream.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Creates a bracket that logs the output lines. For each created opening bracket, the corresponding
        /// closing bracket has to be created by Dispose()!
        /// </summary>
        /// <param name="name">Name of the bracket (will result in the message "Enter bracket name" and "Leave bracket 
        /// name").</param>
        /// <returns>The bracket that has to be disposed exactly at the point where the bracket should be terminated 
        /// in trace output.</returns>
        [ExcludeFromAutomaticTest]
        public static IDisposable CreateBracket(string name)
        {
            // The caller must dispose the result, e.g. with using, to write the closing trace
            // line.
            return new TraceBracket(SafetyConfigTrace, name, null);
        }

        /// <summary>
        ///     Gets the path to the directory this Assembly was loaded from.
        /// </summary>
        /// <returns>The absolute path to the assemblies directory.</returns>
        public static string GetAssemblyDir()
        {
            // This is the directory of the assembly containing SCHelpers, not of the entry
            // assembly.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Gets the global counter value of the counter with the specified <paramref name="name"/>.
        /// Use this method to provide global counter functionality that is not bound to instances.
        /// </summary>
        /// <returns>The global counter value for management purpose</returns>
        /// <param name="name">The name of the counter.</param>
        [ExcludeFromAutomaticTest]
        public static long GetGlobalCounter(string name)
        {
            long count;
            // An unknown name reads as 0 without creating an entry. A null name throws from the
            // dictionary.
            if (!GlobalCounter.TryGetValue(name, out count))
            {
                return 0;
            }

            return count;
        }

        /// <summary>
        /// Gets the global Stopwatch value of the stopwatch with the specified <paramref name="name"/>.
        /// Use this method to provide global counter functionality that is not bound to instances.
        /// </summary>
        /// <param name="name">The name of the counter.</param>
        /// <param name="reset">if set to <c>true</c> [reset].</param>
        /// <param name="start">if set to <c>true</c> [start].</param>
        /// <returns>The global counter value for management purpose</returns>
        [ExcludeFromAutomaticTest]
        public static Stopwatch GetGlobalStopwatch(string name, bool reset, bool start)
        {
            Stopwatch watch;

            // Created on first use and kept for the life of the process.
            if (!GlobalStopwatches.TryGetValue(name, out watch))
            {
                watch = new Stopwatch();
                GlobalStopwatches.Add(name, watch);
            }
            // Reset runs before Start, so passing both restarts the watch from zero. Start on a
            // running watch leaves it running.
            if (reset)
            {
                watch.Reset();
            }
            if (start)
            {
                watch.Start();
            }

            return watch;
        }

        /// <summary>
        /// Increases the global counter of the counter with the specified <paramref name="name"/> by one. Use
        /// this method to provide global counter functionality that is not bound to instances.
        /// </summary>
        /// <param name="name">The name of the counter.</param>
        [ExcludeFromAutomaticTest]
        public static void IncreaseGlobalCounter(string name)
        {
            // An unknown counter starts at 0, so its first increase stores 1.
            GlobalCounter[name] = GetGlobalCounter(name) + 1;
        }

        /// <summary>
        /// Helper method for logging caught exceptions.
        /// </summary>
        /// <param name="errorMessage">The error message that should be logged.</param>
        /// <param name="exception">The exception that was caught.</param>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        public static void LogException([CanBeEmpty] string errorMessage, Exception exception)
        {
            // An empty message is allowed; only null is rejected.
            if (errorMessage == null)
            {
                throw new ArgumentNullException(nameof(errorMessage));
            }

            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // The message is traced before the exception details.
            SafetyConfigTrace.WriteLine(TraceEventType.Error, errorMessage);
            SafetyConfigTrace.WriteException(exception, true);
        }

        /// <summary>
        /// Check if firmware version of device controller is at least as the given minimum version.
        /// </summary>
        /// <param name="versionString">Firmware version of device controller.</param>
        /// <param name="minimumVersion">Minimum version.</param>
        /// <returns><c>true</c> if device controller firmware version is at least as the minumum version.</returns>
        /// <exception cref="SafetyConfigException">If versionString can't be converted to a Version.</exception>
        /// <exception cref="ArgumentNullException">If argument hast null value.</exception>
        public static bool MatchesMinimumVersion(string versionString, Version minimumVersion)
        {
            if (string.IsNullOrEmpty(versionString))
            {
                throw new ArgumentNullException(nameof(versionString));
            }

            if (minimumVersion == null)
            {
                throw new ArgumentNullException(nameof(minimumVersion));
            }

            Version curFirmwareVersion;

            try
            {
                // The string needs two to four numeric parts. "8.5.1" against 8.5 gives true,
                // "8.4" gives false, and "8" throws.
                curFirmwareVersion = new Version(versionString);
            }
            catch (Exception)
            {
                // Any parse failure is traced and then turned into a SafetyConfigException.
                Trace.WriteLine("Invalid firmware version of device controller: " + versionString);
                throw new SafetyConfigException(SafetyConfigExceptionType.InvalidFirmwareVersion, versionString);
            }

            return curFirmwareVersion >= minimumVersion;
        }

        /// <summary>
        ///     Returns a new structure for the given byte array.
        /// </summary>
        /// <typeparam name="T">The type of the structure to return.</typeparam>
        /// <param name="rawData">Byte array containing the structure data.</param>
        /// <returns>The new structure.</returns>
        /// <exception cref="ArgumentNullException">If any argument is null.</exception>
        /// <exception cref="ArgumentException">If any argument has wrong length or has wrong marshalling size.</exception>
        public static T RawDeserialize<T>(byte[] rawData)
        {
            if (rawData == null)
            {
                throw new ArgumentNullException("rawData");
            }

            object result;
            int rawSize = Marshal.SizeOf(typeof(T));

            // Longer arrays are accepted; only the first rawSize bytes are used. The size is the
            // marshaled layout size, e.g. 20 for the common file header.
            if (rawSize > rawData.Length)
            {
                throw new ArgumentException(
                    "The marshalling size of the given type does not match the size of 'rawData'.");
            }

            // The unmanaged buffer is freed in finally even if PtrToStructure throws.
            IntPtr buffer = Marshal.AllocHGlobal(rawSize);
            try
            {
                Marshal.Copy(rawData, 0, buffer, rawSize);
                result = Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return (T)result;
        }

        /// <summary>
        ///     Returns the memory of the given structure as byte array.
        /// </summary>
        /// <param name="anything">The structure instance.</param>
        /// <returns>The structure's memory as byte[].</returns>
        /// <exception cref="ArgumentNullException">If any argument is null.</exception>
        public static byte[] RawSerialize(this object anything)
        {
            byte[] rawDatas;
            if (anything == null)
            {
                throw new ArgumentNullException(nameof(anything));
            }

            // The size comes from the marshaled layout, which can differ from the managed size.
            int rawSize = Marshal.SizeOf(anything);
            IntPtr buffer = Marshal.AllocHGlobal(rawSize);
            try
            {
                // false because the buffer is freshly allocated and holds no earlier structure to
                // release.
                Marshal.StructureToPtr(anything, buffer, false);
                rawDatas = new byte[rawSize];
                Marshal.Copy(buffer, rawDatas, 0, rawSize);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return rawDatas;
        }

        /// <summary>
        ///     Resets the global counter for the counter with the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the counter.</param>
        [ExcludeFromAutomaticTest]
        public static void ResetGlobalCounter(string name)
        {
            // After removal the counter reads 0 again.
            if (GlobalCounter.ContainsKey(name))
            {
                GlobalCounter.Remove(name);
            }
        }

        /// <summary>
        ///     Rounds a value down to a accuracy value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="accuracy">the accuracy.</param>
        /// <returns>The rounded value.</returns>
        [ExcludeFromAutomaticTest]
        public static double RoundDown(double value, int accuracy)
        {
            // The step is 10 to the power of accuracy: accuracy -2 keeps two decimals, so 1.239
            // gives floor(123.9) / 100 = 1.23, and accuracy 2 gives multiples of 100. Floor goes
            // toward negative infinity, so -1.231 gives -1.24.
            double roundUpValue = Math.Pow(10, -accuracy);
            return Math.Floor(value * roundUpValue) / roundUpValue;
        }

        /// <summary>   Rounds a number to a specified accuracy, midpoints away from zero. </summary>
        /// <param name="value">    The number to round. </param>
        /// <param name="accuracy"> The accuracy. </param>
        /// <returns>   The rounded value. </returns>
        [ExcludeFromAutomaticTest]
        public static double RoundNumber(this double value, int accuracy)
        {
            // Midpoints round away from zero: 2.5 at accuracy 0 gives 3, and -2.5 gives -3. The
            // scaled product is binary floating point, so a decimal midpoint such as 1.005 at
            // accuracy -2 may land just below .5.
            double roundUpValue = Math.Pow(10, -accuracy);
            return Math.Round(value * roundUpValue, MidpointRounding.AwayFromZero) / roundUpValue;
        }

        /// <summary>
        ///     Rounds a value up to a accuracy value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="accuracy">the accuracy.</param>
        /// <returns>The rounded value.</returns>
        [ExcludeFromAutomaticTest]
        public static double RoundUp(double value, int accuracy)
        {
            // Ceiling goes toward positive infinity: 1.231 at accuracy -2 gives 1.24, and -1.239
            // gives -1.23.
            double roundUpValue = Math.Pow(10, -accuracy);
            return Math.Ceiling(value * roundUpValue) / roundUpValue;
        }

        /// <summary>
        ///     Traces a verbose message.
        /// </summary>
        /// <param name="msg">The message format.</param>
        /// <param name="args">The format arguments.</param>
        [ExcludeFromAutomaticTest]
        public static void TraceVerbose(string msg, params object[] args)
        {
            // msg is a format string for args; the event id is always 0.
            Trace.TraceEvent(TraceEventType.Verbose, 0, msg, args);
        }

        #endregion
    }
}
