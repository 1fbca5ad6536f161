/*
 * Supplies display data for a signal in the merge view: an icon, a device name and resource
 * strings. GetSignalDeviceIcon and GetSignalDeviceName classify the signal in the same order and
 * fall back at the end. The order is: FDT signal with a multi-segment path, KRC signal, then
 * provider system names containing the RSI, MP or Sunrise adapter names. Adapter device names come
 * from the display name of the registered signal provider whose system name matches exactly.
 */
using Syritia.Components;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System.Drawing;
using System.Text;

namespace BelneVel.FieldbusMerge.ModelConnections
{
    internal class SignalResourceProvider : ISignalResourceProvider<ISignal>
    {
        private readonly ICommonResourceService2 commonResourceService;
        private readonly ISignalConnectionService signalService;

        public SignalResourceProvider(ICommonResourceService2 commonResourceService, ISignalConnectionService signalService, ISignalResourcesMerger<ISignal> signalResourcesMerger)
        {
            this.SignalResourcesMerger = signalResourcesMerger;
            this.commonResourceService = commonResourceService;
            this.signalService = signalService;
        }

        public Icon GetSignalDeviceIcon(ISignal signal)
        {
            // signal is from FDT
            if (signal.IsFdtSignal)
            {
                // An FDT path with a '/' counts as lying under a device; a single-segment FDT
                // signal falls through to the checks below.
                var splitted = signal.DisplayPath.Split(new[] { '/' });
                if (splitted.Length > 1)
                {
                    return Resources.OrangeIntelligenze;
                }
            }

            // signal is from KRC
            if (signal.IsKrcSignal)
            {
                return Resources.Controller;
            }

            if (signal.SignalProviderSystemName.Contains("RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider"))
            {
                return Resources.RSI;
            }

            if (signal.SignalProviderSystemName.Contains("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"))
            {
                return Resources.Multiprog;
            }

            if (signal.SignalProviderSystemName.Contains("SignalConnection.Adapter.SunriseIOAdapter"))
            {
                return Resources.Sunrise;
            }

            return Resources.OrangeIntelligenze;
        }

        public string GetSignalDeviceName(ISignal signal)
        {
            // signal is from FDT
            if (signal.IsFdtSignal)
            {
                // Everything before the last '/' is the device name, e.g. "Bus/Coupler/In1" gives
                // "Bus/Coupler".
                var splitted = signal.DisplayPath.Split(new[] { '/' });
                if (splitted.Length > 1)
                {
                    StringBuilder builder = new StringBuilder();
                    for (int i = 0; i < splitted.Length - 1; i++)
                    {
                        if (i != 0)
                        {
                            builder.Append("/");
                        }

                        builder.Append(splitted[i]);
                    }

                    return builder.ToString();
                }

                // A path without '/' is returned whole; an empty path falls through to the KRC and
                // provider checks.
                if (!string.IsNullOrEmpty(signal.DisplayPath))
                {
                    return signal.DisplayPath;
                }
            }

            // signal is from KRC
            if (signal.IsKrcSignal)
            {
                // KRC signals are named by the KrcIoAdapter.Name entry of the common resources,
                // not by a provider lookup.
                return this.commonResourceService.GetString("KrcIoAdapter.Name");
            }

            // Each adapter branch prefers the registered provider's display name and otherwise
            // uses a fixed fallback name.
            if (signal.SignalProviderSystemName.Contains("RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider"))
            {
                var rsiServiceName = this.GetSignalServiceName(signal.SignalProviderSystemName);
                if (!string.IsNullOrEmpty(rsiServiceName))
                {
                    return rsiServiceName;
                }

                return "RSI";
            }

            if (signal.SignalProviderSystemName.Contains("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"))
            {
                var mpServiceName = this.GetSignalServiceName(signal.SignalProviderSystemName);
                if (string.IsNullOrEmpty(mpServiceName))
                {
                    mpServiceName = "SPS";
                }

                return mpServiceName;
            }

            if (signal.SignalProviderSystemName.Contains("SignalConnection.Adapter.SunriseIOAdapter"))
            {
                var sunriseIOServiceName = this.GetSignalServiceName(signal.SignalProviderSystemName);
                if (string.IsNullOrEmpty(sunriseIOServiceName))
                {
                    sunriseIOServiceName = "Sunrise E/As";
                }

                return sunriseIOServiceName;
            }

            // For any other provider the result is an empty string when no registered provider
            // matches.
            return this.GetSignalServiceName(signal.SignalProviderSystemName);
        }

        public string GetString(string resKey)
        {
            return this.commonResourceService.GetString(resKey);
        }

        /// <summary>
        /// Handed in by the constructor and only exposed here; this class does not call it.
        /// </summary>
        public ISignalResourcesMerger<ISignal> SignalResourcesMerger { get; }

        /// <summary>
        /// Matches the whole system name exactly and ordinally, unlike the substring tests that
        /// choose the branch; the first match wins, and an empty string means none matched.
        /// </summary>
        private string GetSignalServiceName(string signalProviderSystemName)
        {
            foreach (var provider in this.signalService.SignalProviders)
            {
                if (string.Equals(provider.SystemName, signalProviderSystemName))
                {
                    return provider.DisplayName;
                }
            }

            return string.Empty;
        }
    }
}
