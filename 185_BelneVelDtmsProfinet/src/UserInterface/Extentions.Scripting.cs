using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    /// <summary>
    /// The value lists of the PROFINET settings pages (send clock, reduction ratio and watchdog of a device; number of
    /// I/Os and PROFIsafe configuration of the controller's device), for the fieldbus configuration scripting API.
    /// </summary>
    internal static partial class Extentions
    {
        /// <summary>Basic PROFINET clock tick in ms (31.25 µs), as on the device settings page.</summary>
        private const double BasicClockTick = 0.03125;

        /// <summary>Largest number of I/Os (bits, in whole bytes) of the controller's device before the V8.3 compatibility modes.</summary>
        private const int MaxNumberOfIosBeforeV83 = 256;

        /// <summary>Largest number of I/Os (bits, in whole bytes) of the controller's device from the V8.3 compatibility modes on.</summary>
        private const int MaxNumberOfIos = 2048;

        /// <summary>
        /// The send clock factors of the access point with their cycle time ("1 ms" for factor 32); factor 32 alone
        /// when the access point lists none.
        /// </summary>
        public static Dictionary<object, string> GetSendClockFactors(this IDeviceAccessPointItem deviceAccessPointItem, CultureInfo culture)
        {
            var sendClocks = deviceAccessPointItem.GetTimingProperties()?.SendClock;
            IList<ushort> sendClockFactors = sendClocks != null ? sendClocks.Values : new ushort[] { 32 };
            var sendClockValues = new Dictionary<object, string>();
            foreach (var value in sendClockFactors)
            {
                sendClockValues.Add(value, (value * BasicClockTick).ToString(culture) + " ms");
            }

            return sendClockValues;
        }

        /// <summary>
        /// The reduction ratios of the access point for the send clock factor with their update time; ratios whose
        /// update time is shorter than the device's minimum interval are left out.
        /// </summary>
        public static Dictionary<object, string> ReductionRatioValues(this IDeviceAccessPointItem deviceAccessPointItem, ushort sendClockFactor, CultureInfo culture)
        {
            var reductionRatioValues = new Dictionary<object, string>();
            var minimumSendIntervalInMilliSeconds = deviceAccessPointItem.MinDeviceInterval * BasicClockTick;
            foreach (var value in deviceAccessPointItem.GetReductionRatios(sendClockFactor))
            {
                var sendIntervalInMilliSeconds = value * sendClockFactor * BasicClockTick;
                if (sendIntervalInMilliSeconds >= minimumSendIntervalInMilliSeconds)
                {
                    reductionRatioValues.Add(value, sendIntervalInMilliSeconds.ToString(culture) + " ms");
                }
            }

            return reductionRatioValues;
        }

        /// <summary>
        /// The watchdog factors for the update time (send clock factor × 31.25 µs × reduction ratio): steps of 3 while
        /// the watchdog time stays within 1920 ms and the factor at or below 255.
        /// </summary>
        public static IEnumerable<object> WatchDogValues(ushort reductionRatio, ushort sendClockFactor)
        {
            var baseTime = sendClockFactor * BasicClockTick * reductionRatio;
            var watchdogFactors = new List<object>();
            for (ushort value = 3; (value * baseTime <= 1920) && (value <= 255); value += 3)
            {
                watchdogFactors.Add(value);
            }

            return watchdogFactors;
        }

        /// <summary>
        /// The numbers of I/Os the controller's device can have in the compatibility mode (a value of the compatibility
        /// table, e.g. "v8.2"): whole bytes from 0 up to 256 before V8.3, up to 2048 from V8.3 on.
        /// </summary>
        public static object[] GetNumberOfIosSetValues(string selectedCompatibilityMode)
        {
            int max = IsBeforeV83(selectedCompatibilityMode) ? MaxNumberOfIosBeforeV83 : MaxNumberOfIos;
            var values = new List<object>();
            for (int value = 0; value <= max; value += 8)
            {
                values.Add((ushort)value);
            }

            return values.ToArray();
        }

        /// <summary>
        /// The PROFIsafe configurations of the controller's device in the compatibility mode with their names: off, on,
        /// inputs, outputs or both before V8.3; from V8.3 on also the F-address schemes (5/8 and 16 bit, with or
        /// without the safety telegram).
        /// </summary>
        public static Dictionary<object, string> GetProfiSafeConfigValues(string selectedCompatibilityMode)
        {
            var modes = new List<ProfiSafeMode> { ProfiSafeMode.None, ProfiSafeMode.On, ProfiSafeMode.Input, ProfiSafeMode.Output, ProfiSafeMode.Both };
            if (!IsBeforeV83(selectedCompatibilityMode))
            {
                modes.AddRange(new[] { ProfiSafeMode.Profisafe58, ProfiSafeMode.Profisafe16, ProfiSafeMode.OnlySafetyTimeAdress58, ProfiSafeMode.OnlySafetyTimeAdress16 });
            }

            var values = new Dictionary<object, string>();
            foreach (var mode in modes)
            {
                values.Add(mode, mode.ToString());
            }

            return values;
        }

        private static bool IsBeforeV83(string compatibilityMode)
        {
            return compatibilityMode != null
                && (compatibilityMode.StartsWith("v8.1", StringComparison.OrdinalIgnoreCase) || compatibilityMode.StartsWith("v8.2", StringComparison.OrdinalIgnoreCase));
        }
    }
}
