/*
 * Extension methods on ISignalConnectionService that look up one IO signal by adapter name, group
 * display name and signal name, and return its full name, data type or IO direction as a string,
 * or null when nothing matches. All three public methods go through the private FindSignal, which
 * walks the adapter's tree items breadth-first. The walk stops at the first group whose display
 * name matches. It first looks for an exact signal name, then makes a second pass that accepts
 * full names ending in a separator plus that name.
 */
using Syritia.SignalConnection;

namespace BelneVel.Test.TestServiceComponent
{
    public static class ConnectionHelper
    {
        public static string FindSignalByDisplayName(this ISignalConnectionService service, string adapterName, string groupName, string signalName)
        {
            // A null group skips the lookup and returns signalName unchanged, without checking
            // that the adapter or signal exists.
            if (groupName == null)
            {
                return signalName;
            }
            var signalInfo = service.FindSignal(adapterName, groupName, signalName);
            return signalInfo?.FullName;
        }
        public static string GetSignalDataType(this ISignalConnectionService service, string adapterName, string groupName, string signalName)
        {
            var signalInfo = service.FindSignal(adapterName, groupName, signalName);
            // The null-conditional yields null when no signal is found.
            return signalInfo?.DataType.ToString();
        }
        public static string GetSignalDirection(this ISignalConnectionService service, string adapterName, string groupName, string signalName)
        {
            var signalInfo = service.FindSignal(adapterName, groupName, signalName);
            return signalInfo?.IOType.ToString();
        }
        #region Privates
        /// <summary>
        /// Returns null when the provider for adapterName does not exist or no signal matches in
        /// the searched group.
        /// </summary>
        private static IIOSignal FindSignal(this ISignalConnectionService service, string adapterName, string groupName, string signalName)
        {
            var adapter = service.GetSignalProvider(adapterName);
            if (adapter == null) { return null; }
            var queue = new System.Collections.Generic.Queue<ITreeItem>(adapter.TreeItems);
            while (queue.Count != 0)
            {
                var item = queue.Dequeue();
                // Only the first group with this display name, in breadth-first order, is
                // searched; the break leaves the loop even if that group lacks the signal, so a
                // later group with the same display name is never tried.
                if (item.DisplayName == groupName)
                {
                    var signalList = adapter.GetIOSignals(item);
                    foreach (var io in signalList)
                    {
                        if (io.Name == signalName) { return io; }
                    }
                    break;
                }
                foreach (var subItem in item.SubItems)
                {
                    queue.Enqueue(subItem);
                }
            }
            // Second Loop, if there is any signal name containing a delimiter e.g. .KrcOut/this_signal
            queue = new System.Collections.Generic.Queue<ITreeItem>(adapter.TreeItems);
            while (queue.Count != 0)
            {
                var item = queue.Dequeue();
                if (item.DisplayName == groupName)
                {
                    var signalList = adapter.GetIOSignals(item);
                    foreach (var io in signalList)
                    {
                        // For example, signalName "Out1" matches a full name "Group\Out1" or
                        // "Group/Out1" but not "Group/XOut1".
                        if (io.FullName.EndsWith("\\" + signalName) || io.FullName.EndsWith("/" + signalName))
                        {
                            return io;
                        }
                    }
                    break;
                }
                foreach (var subItem in item.SubItems)
                {
                    queue.Enqueue(subItem);
                }
            }
            return null;
        }
        #endregion
    }
}
