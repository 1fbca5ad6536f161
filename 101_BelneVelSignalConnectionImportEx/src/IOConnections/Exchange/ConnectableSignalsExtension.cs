using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    /// <summary>
    /// Extensions for signals that are connectable
    /// </summary>
    internal static class ConnectableSignalsExtension
    {
        private const char SplitChar = '/';

        /// <summary>
        /// Will search for a <see cref="ConnectableSignal"/> of specific provider type by comparing the device and signal names of the 
        /// given <paramref name="signalName"/> and the <paramref name="signalSystemName"/> with the signal values of the keys (Device) and Values (Channel) of 
        /// the <paramref name="connectableSignals"/>. The returned entry contains no value (<b>null</b>) if one of the parameters did not match the search criterias.
        /// </summary>
        /// <param name="connectableSignals">Dictionary (Device -> Signal) to search for the suitable <see cref="ConnectableSignal"/></param>
        /// <param name="provider">Provider name of the connectable signal which is searched for</param>
        /// <param name="signalName">Name of the signal under which it is shown inside the visualization</param>
        /// <param name="signalSystemName">System name of the signal</param>
        /// <returns>The searched <see cref="ConnectableSignal"/>. Returns <b>null</b> if <see cref="ConnectableSignal"/> was not found.</returns>
        public static ConnectableSignal GetSignalWithChannelSearch(this IDictionary<string, ConnectableSignal> connectableSignals, string provider, string signalName,
            string signalSystemName)
        {
            // Only signals of the "FdtSignalAdapter" provider are searched; every other provider
            // yields null without looking at the dictionary.
            if (provider != "FdtSignalAdapter")
            {
                return null;
            }

            string deviceName = GetDevice(signalName);
            if (deviceName == null)
            {
                return null;
            }

            string channelName = GetSignal(signalSystemName);
            if (channelName == null)
            {
                return null;
            }

            // The key holds the device part and the value's SystemName holds the channel part, so
            // both are split with the same rule as the saved names before comparing.
            var searchedConnectableSignal =
                connectableSignals.FirstOrDefault(
                    keyValuePair => GetSignal(keyValuePair.Value.SystemName) == channelName && GetDevice(keyValuePair.Key) == deviceName);
            // FirstOrDefault on a dictionary returns a default KeyValuePair whose Value is null
            // when nothing matches, so a null Value means "not found" and triggers the
            // swapped-name search.
            if (searchedConnectableSignal.Value == null)
            {
                searchedConnectableSignal = SearchForSwappedSignals(connectableSignals, channelName, deviceName);
            }

            return searchedConnectableSignal.Value;
        }

        /// <summary>
        /// Will retirieve the device name from a string in the format of DEVICE/CHANNEL.
        /// </summary>
        /// <param name="signalName">The signal name which contains the needed information.</param>
        /// <returns>The name of the device.</returns>
        private static string GetDevice(this string signalName)
        {
            return GetSubString(signalName, true);
        }

        /// <summary>
        /// Will retirieve the signal name from a string in the format of DEVICE/CHANNEL.
        /// </summary>
        /// <param name="signalName">The signal name which contains the needed information.</param>
        /// <returns>The name of the signal.</returns>
        private static string GetSignal(this string signalName)
        {
            return GetSubString(signalName, false);
        }

        /// <summary>
        /// Gets the subString from a string with format of "DEVICE/CHANNEL".
        /// </summary>
        /// <param name="signalName">The signal name which contains the needed information.</param>
        /// <param name="isDevice">If true, it will return the portion with the device. If false, it will return the portion with the signals.</param>
        /// <returns>SubString represented either the device or the signal name.</returns>
        private static string GetSubString(this string signalName, bool isDevice)
        {
            // With no '/', IndexOf gives -1 and LastIndexOf gives -1, so first is 0, the device
            // branch is skipped, and both device and signal are the whole trimmed string. A null
            // signalName throws here.
            int firstIndexInSubString = signalName.IndexOf(SplitChar) + 1;
            int lastIndexInSubString = signalName.LastIndexOf(SplitChar);
            // Example "X/DEV/CH": first is 2 and last is 5, so the device is "DEV" and the signal
            // is "DEV/CH". Example "DEV/CH": first is 3 and last is 3, so the length is 0 and the
            // device is "". With a single '/', first is one past last only when the slash is
            // preceded by nothing, as in "/CH", where first is 1 and last is 0, so both results
            // come from Substring(1).
            if (isDevice && lastIndexInSubString - firstIndexInSubString >= 0)
            {
                return signalName.Substring(firstIndexInSubString, (lastIndexInSubString - firstIndexInSubString)).Trim();
            }

            return signalName.Substring(firstIndexInSubString).Trim();
        }

        /// <summary>
        /// Issue with System of Systems.
        /// Inside the .FDD, some Systems of Systems were added by TextEdit with default names (and not renamed later) or its user signal name is the same as the physical channel name.
        /// After importing the .FDD with our software, the system name of the IO connections and the names inside the tree view are swapped.
        /// In this method we are trying to find a suitable <see cref="ConnectableSignal"/> by taking the <b>SwappedBytes</b> and the  <see cref="ConnectableSignal"/> original signal into account.
        /// If <see cref="ConnectableSignal"/> is of type <see cref="IUserDefinedFdtSignal"/> and the channel names are the same and the parameter <b>SwappedBytes > 0</b> then we found a suitable candidate.
        /// </summary>
        /// <param name="connectableSignals"> fdt Channel names (key) and connectable signals (value) that are available inside the opened profile.</param>
        /// <param name="channelName"> The channel name that was saved inside the connection of the aml file.</param>
        /// <param name="deviceName"> The device name that was saved inside the connection of the aml file</param>
        /// <returns> A suitable Connectable signal estimated by the algorithm that will likely find a suitable connectable signal</returns>
        private static KeyValuePair<string, ConnectableSignal> SearchForSwappedSignals(
            IDictionary<string, ConnectableSignal> connectableSignals, string channelName, string deviceName)
        {
            // Only user-defined FDT signals marked with SwappedBytes > 0 are candidates. Ordinary
            // signals were already checked by the direct search.
            return connectableSignals.Where(x =>
            {
                var fdtSignal = x.Value.OriginalSignal as IUserDefinedFdtSignal;
                return fdtSignal != null && fdtSignal.SwappedBytes > 0;
            }).FirstOrDefault(keyValuePair =>
            {
                var fdtSignal = keyValuePair.Value.OriginalSignal as IUserDefinedFdtSignal;
                if (fdtSignal != null)
                {
                    // Only the last '/' segment of the channel path is compared, and it is trimmed
                    // to match the trimmed saved channel name.
                    var channelNameInOriginalSignal = fdtSignal.Channel.GetChannelPath().Split(SplitChar).LastOrDefault()?.Trim();
                    // This is a substring test, not equality, so a short channel name can match
                    // several saved names. The first candidate in dictionary enumeration order
                    // wins.
                    if (channelNameInOriginalSignal != null && channelName.Contains(channelNameInOriginalSignal))
                    {
                        // The device part of the key must still equal the saved device exactly, so
                        // a channel match on another device is rejected.
                        return GetDevice(keyValuePair.Key) == deviceName;
                    }
                }

                return false;
            });
        }
    }
}
