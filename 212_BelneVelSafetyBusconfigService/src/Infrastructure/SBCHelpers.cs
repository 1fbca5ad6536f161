namespace BelneVel.SafetyBusconfigService.Infrastructure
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
    using Common.Tracing;

    /// <summary>
    /// Static helpers shared across the service. The global counter and stopwatch dictionaries are
    /// not synchronized, so those helpers are for single-threaded diagnostics only.
    /// </summary>
    public static class SBCHelpers
    {
        #region Constants and Fields

        private const int BitsPerByte = 8;

        private static readonly Dictionary<string, long> globalCounter = new Dictionary<string, long>();

        private static readonly Dictionary<string, Stopwatch> globalStopwatches = new Dictionary<string, Stopwatch>();

        private static readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("SafetyConfig");
        #endregion Constants and Fields

        #region Public Properties

        public static PrettyTraceSource Trace
        {
            get
            {
                return trace;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        ///     Tests if two arrays of bytes are equal to each other
        /// </summary>
        /// <param name="ba1">first array</param>
        /// <param name="offset1">offset in first array</param>
        /// <param name="ba2">second array</param>
        /// <param name="offset2">offset in second array</param>
        /// <param name="count">number of bytes to compare</param>
        /// <returns><c>true</c> if the arrays are equal, otherwise <c>false</c></returns>
        public static bool ArraysEqual(byte[] ba1, int offset1, byte[] ba2, int offset2, int count)
        {
            if (ba1 == null)
            {
                throw new ArgumentNullException("ba1");
            }

            if (ba2 == null)
            {
                throw new ArgumentNullException("ba2");
            }

            if (offset1 < 0)
            {
                throw new ArgumentException("offset1");
            }

            if (offset2 < 0)
            {
                throw new ArgumentException("offset2");
            }

            if (count < 0)
            {
                throw new ArgumentException("count");
            }

            // Bounds beyond the array ends are not checked here; indexing past the end throws
            // IndexOutOfRangeException. A count of zero returns true.
            for (int i = 0; i < count; i++)
            {
                if (ba1[offset1 + i] != ba2[offset2 + i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the size in Bytes (8 Bit) of a certain number of Bits
        /// </summary>
        /// <param name="bitValue">number of bits</param>
        /// <returns>size in bytes</returns>
        [return: CanBeZero]
        public static uint BitsToBytes([CanBeZero]uint bitValue)
        {
            var bytes = bitValue / BitsPerByte;
            // Rounds up to whole bytes, e.g. 17 bits gives 2 full bytes plus 1 partial, so 3.
            if (bitValue % BitsPerByte > 0)
            {
                // buffer element with 0s to complete the last byte
                bytes = bytes + 1;
            }

            return bytes;
        }

        /// <summary>
        /// Returns the size in Bytes (8 Bit) of a certain number of Bits
        /// </summary>
        /// <param name="bitValue">number of bits</param>
        /// <returns>size in bytes</returns>
        [return: CanBeZero]
        public static int BitsToBytes([CanBeZero]int bitValue)
        {
            // Negative bit counts are rejected because integer division would otherwise round
            // toward zero and give a misleading size.
            if (bitValue < 0)
            {
                throw new ArgumentException("Argument 'bitValue' must not be negative!");
            }

            int bytes = bitValue / BitsPerByte;
            if (bitValue % BitsPerByte > 0)
            {
                // buffer element with 0s to complete the last byte
                bytes = bytes + 1;
            }

            return bytes;
        }

        /// <summary>
        /// Checks if the given string represents a valid directory.
        /// </summary>
        /// <param name="dirParam">The string to check.</param>
        /// <param name="paramName">The string that is displayed in the exception message as the parameter name.</param>
        /// <exception cref="ArgumentNullException">Throws if 'dirParam' is null.</exception>
        /// <exception cref="ArgumentException">Throws if 'dirParam' is not a valid directory.</exception>
        public static void CheckDirParam(string dirParam, string paramName)
        {
            if (dirParam == null)
            {
                throw new ArgumentNullException(paramName);
            }

            if (dirParam.Length == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument '{0}' must not be empty!", paramName));
            }

            if (!Directory.Exists(dirParam))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Directory '{0}' does not exist!", dirParam));
            }
        }

        /// <summary>
        /// Check if the given double value is infinite or NaN.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <exception cref="System.ArgumentException">Throws if 'value' is infinite or NaN.</exception>
        public static void CheckDoubleValue(double value)
        {
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                throw new ArgumentException("Argument 'value' is infinite or NaN.");
            }
        }

        /// <summary>
        /// Converts the given hexadecimal string to a byte array
        /// </summary>
        /// <param name="hexValue">the hexadecimal string to convert</param>
        /// <returns>the converted byte array</returns>
        public static byte[] ConvertFromHexString(string hexValue)
        {
            if (hexValue == null)
            {
                throw new ArgumentNullException("hexValue");
            }

            // Each byte needs exactly two hex digits, so empty or odd-length input is rejected
            // before parsing; "0A1F" gives {0x0A, 0x1F}.
            if (hexValue.Length == 0 || hexValue.Length % 2 != 0)
            {
                throw new ArgumentException("Argument 'hexValue' is 0 or uneven.");
            }

            int length = hexValue.Length;
            var byteArray = new byte[length / 2];
            try
            {
                for (int i = 0; i < length; i += 2)
                {
                    // Convert.ToByte with base 16 throws FormatException on non-hex characters,
                    // which is wrapped as ArgumentException below.
                    byteArray[i / 2] = Convert.ToByte(hexValue.Substring(i, 2), 16);
                }
            }
            catch (FormatException e)
            {
                throw new ArgumentException("Argument 'hexValue' has no valid hexadecimal format!", e);
            }

            return byteArray;
        }

        /// <summary>
        /// Converts a byte array to a hex string (each byte is converted in hex)
        /// </summary>
        /// <param name="byteArray">the byte array to convert</param>
        /// <returns>the hex string</returns>
        public static string ConvertToHexString(byte[] byteArray)
        {
            if (byteArray == null)
            {
                throw new ArgumentNullException("byteArray");
            }

            // Empty arrays are rejected rather than returning an empty string.
            if (byteArray.Length == 0)
            {
                throw new ArgumentException("Argument 'byteArray' must have at least one element!");
            }

            var hexValue = new StringBuilder(byteArray.Length * 2);
            foreach (var b in byteArray)
            {
                hexValue.AppendFormat("{0:x2}", b);
            }

            // Output is always upper case, two characters per byte, e.g. {0x0a, 0xff} gives
            // "0AFF".
            return hexValue.ToString().ToUpperInvariant();
        }

        /// <summary>
        ///     Copies bytes from source stream to destination stream
        /// </summary>
        /// <param name="srcStream">source stream</param>
        /// <param name="destStream">destination stream</param>
        public static void CopyStream(Stream srcStream, Stream destStream)
        {
            if (srcStream == null)
            {
                throw new ArgumentNullException("srcStream");
            }

            if (!srcStream.CanRead)
            {
                throw new ArgumentException("Can't read srcStream.");
            }

            if (destStream == null)
            {
                throw new ArgumentNullException("destStream");
            }

            if (!destStream.CanWrite)
            {
                throw new ArgumentException("Can't write destStream.");
            }

            var buffer = new byte[4096];
            int numRead;
            // Copies until Read returns 0; neither stream is flushed, rewound or closed here.
            while ((numRead = srcStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                destStream.Write(buffer, 0, numRead);
            }
        }

        /// <summary>
        /// Creates a local TraceBracket with the defined name
        /// </summary>
        /// <param name="name">the name for the bracket (normally the current method name)</param>
        /// <returns>the traceBracket</returns>
        [ExcludeFromAutomaticTest]
        public static IDisposable CreateBracket(string name)
        {
            return new TraceBracket(trace, name);
        }

        /// <summary>
        /// Returns the directory path to this interface assembly
        /// </summary>
        /// <returns>directory path</returns>
        public static string GetAssemblyDir()
        {
            // use location, NOT CodeBase, because CodeBase returns URI
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Returns a global counter for a given identifier (name)
        /// This can be used to count cycles/loops for aggregated stopwatches (caution muliple thread access!)
        /// </summary>
        /// <param name="name">the name (identifier for the counter)</param>
        /// <returns>counter</returns>
        [ExcludeFromAutomaticTest]
        public static long GetGlobalCounter(string name)
        {
            long c;
            return globalCounter.TryGetValue(name, out c) ? c : 0;
        }

        /// <summary>
        /// Returns a global stopwatch for a given identifier (name)
        /// This can be used to build aggregated stopwatches (caution muliple thread access!)
        /// </summary>
        /// <param name="name">the name (identifier for the stopwatch)</param>
        /// <param name="reset">should the current stopwatch reset (resets counters and time)</param>
        /// <param name="start">should the watch be started (restart after reset)</param>
        /// <returns>the stopwatch</returns>
        [ExcludeFromAutomaticTest]
        public static Stopwatch GetGlobalStopwatch(string name, bool reset, bool start)
        {
            Stopwatch stopw;

            // Creates the stopwatch on first use; concurrent first calls on the same name can make
            // Add throw on a duplicate key.
            if (!globalStopwatches.TryGetValue(name, out stopw))
            {
                stopw = new Stopwatch();
                globalStopwatches.Add(name, stopw);
            }

            if (reset)
            {
                // Reset stops the watch, so pass start as well to keep it running afterwards.
                stopw.Reset();
            }

            if (start)
            {
                stopw.Start();
            }

            return stopw;
        }

        /// <summary>
        /// Increases a global counter for a given identifier (name)
        /// This can be used to count cycles/loops for aggregated stopwatches (caution muliple thread access!)
        /// </summary>
        /// <param name="name">the name (identifier for the counter)</param>
        [ExcludeFromAutomaticTest]
        public static void IncreaseGlobalCounter(string name)
        {
            // A missing counter counts as 0, so the first increment yields 1.
            globalCounter[name] = GetGlobalCounter(name) + 1;
        }

        /// <summary>
        /// Logs the given error message and exception.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="exception">The exception.</param>
        /// <exception cref="System.ArgumentNullException">Throws if 'errorMessage' or 'exception' is null.</exception>
        public static void LogException(
            [CanBeEmpty]string errorMessage,
            Exception exception)
        {
            if (errorMessage == null)
            {
                throw new ArgumentNullException("errorMessage");
            }

            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            trace.WriteLine(TraceEventType.Error, errorMessage);
            trace.WriteException(exception, true);
        }

        /// <summary>
        /// Reads an array of bytes as struct of typ T
        /// </summary>
        /// <typeparam name="T">the type of the encoding struct</typeparam>
        /// <param name="rawData">byte array</param>
        /// <returns>created struct</returns>
        public static T RawDeserialize<T>(byte[] rawData)
        {
            if (rawData == null)
            {
                throw new ArgumentNullException("rawdata");
            }

            object anything;
            int rawsize = Marshal.SizeOf(typeof(T));
            // Only the first Marshal.SizeOf(T) bytes are read; a longer array is allowed and its
            // tail is ignored.
            if (rawsize > rawData.Length)
            {
                throw new ArgumentException("The marshalling size of the given type does not match the size of 'rawData'.");
            }

            // Unmanaged memory is freed in finally so a failed marshal does not leak it.
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            try
            {
                Marshal.Copy(rawData, 0, buffer, rawsize);
                anything = Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return (T)anything;
        }

        /// <summary>
        /// Converts the given object to a byte array
        /// </summary>
        /// <param name="anything">the given object</param>
        /// <returns>byte array </returns>
        public static byte[] RawSerialize(object anything)
        {
            if (anything == null)
            {
                throw new ArgumentNullException("anything");
            }

            byte[] rawDatas;
            // The object must be a blittable-layout struct or a class with a defined layout, or
            // Marshal.SizeOf throws.
            int rawsize = Marshal.SizeOf(anything);
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            try
            {
                Marshal.StructureToPtr(anything, buffer, false);
                rawDatas = new byte[rawsize];
                Marshal.Copy(buffer, rawDatas, 0, rawsize);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return rawDatas;
        }

        /// <summary>
        /// Resets a global counter for a given identifier (name)
        /// </summary>
        /// <param name="name">the name (identifier for the counter)</param>
        [ExcludeFromAutomaticTest]
        public static void ResetGlobalCounter(string name)
        {
            if (globalCounter.ContainsKey(name))
            {
                globalCounter.Remove(name);
            }
        }

        /// <summary>
        /// Round down value to given accuracy
        /// </summary>
        /// <param name="value">given value</param>
        /// <param name="accuracy">accuracy after decimal</param>
        /// <returns>rounded down value</returns>
        [ExcludeFromAutomaticTest]
        public static double RoundDown(double value, int accuracy)
        {
            // The value is scaled by 10^accuracy, e.g. accuracy 2 multiplies by 100, so
            // 1234.567 gives floor(123456.7)/100 = 1234.56; this rounds after the point.
            double layerFactor = Math.Pow(10, accuracy);
            return Math.Floor(value * layerFactor) / layerFactor;
        }

        /// <summary>
        /// Rounds a value to the given accuracy
        /// </summary>
        /// <param name="value">the value to round</param>
        /// <param name="accuracy">the accuracy
        ///     to round to, e.g. 2 -> 2 numbers after the dot</param>
        /// <returns>rounded value</returns>
        [ExcludeFromAutomaticTest]
        public static double RoundNumber(double value, int accuracy)
        {
            double layerFactor = Math.Pow(10, accuracy);
            // Midpoints round away from zero, e.g. 0.125 with accuracy 2 gives round(12.5)=13, so
            // 0.13.
            return Math.Round(value * layerFactor, MidpointRounding.AwayFromZero) / layerFactor;
        }

        /// <summary>
        /// Round up value to given accuracy
        /// </summary>
        /// <param name="value">given value</param>
        /// <param name="accuracy">accuracy after decimal</param>
        /// <returns>rounded up value</returns>
        [ExcludeFromAutomaticTest]
        public static double RoundUp(double value, int accuracy)
        {
            double layerFactor = Math.Pow(10, accuracy);
            // With accuracy 2, 12.011 gives ceiling(1201.1)/100 = 12.02.
            return Math.Ceiling(value * layerFactor) / layerFactor;
        }

        /// <summary>
        /// Creates a Verbose trace
        /// </summary>
        /// <param name="msg">the message string</param>
        /// <param name="args">additional arguments</param>
        [ExcludeFromAutomaticTest]
        public static void TraceVerbose(string msg, params object[] args)
        {
            Trace.TraceEvent(TraceEventType.Verbose, 0, msg, args);
        }

        #endregion Public Methods and Operators
    }
}
