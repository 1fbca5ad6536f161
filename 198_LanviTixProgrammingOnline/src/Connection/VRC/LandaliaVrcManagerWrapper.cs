/*
 * Adapts a VrcManagerWrapper to IVrcManagerWrapper. Every instance it returns is wrapped in a new
 * LandaliaVrcInstanceWrapper, which subscribes to that instance's events. The caller must dispose
 * each returned wrapper, since disposing it disposes the instance. Dispose releases the manager
 * once.
 */
using System;
using System.Collections.ObjectModel;
using LanviTix.Programming.Online.Connection.ServiceHost;
using TelveVo.Rrs2;

namespace LanviTix.Programming.Online.Connection.VRC
{
    public class LandaliaVrcManagerWrapper : IVrcManagerWrapper
    {
        private readonly VrcManagerWrapper vrcManagerWrapper;
        private bool disposed;

        public LandaliaVrcManagerWrapper(VrcManagerWrapper vrcManagerWrapper)
        {
            this.vrcManagerWrapper = vrcManagerWrapper;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    vrcManagerWrapper.Dispose();
                }
            }

            disposed = true;
        }

        /// <inheritdoc/>
        public string HostName => vrcManagerWrapper.HostName;

        /// <inheritdoc/>
        public ReadOnlyCollection<string> SoftwareVersions => vrcManagerWrapper.SoftwareVersions;

        /// <inheritdoc/>
        public IVrcInstanceWrapper GetInstanceFromList(int instanceIndex) => new LandaliaVrcInstanceWrapper(vrcManagerWrapper.GetInstanceFromList(instanceIndex));

        /// <inheritdoc/>
        public IVrcInstanceWrapper CreateInstance(string softwareVersion, string hostName) => new LandaliaVrcInstanceWrapper(vrcManagerWrapper.CreateInstance(softwareVersion, hostName));

        /// <inheritdoc/>
        public int GetInstanceIndex(string instanceName)
        {
            // Linear search returning the first match, or -1 if none. A name matches if it equals
            // instanceName exactly (case-sensitive) or starts with "KrcVrc" in any case. Example:
            // list ["A", "krcvrc2"] with instanceName "B" gives 1. Null entries are skipped.
            var listOfInstances = vrcManagerWrapper.ListOfInstances;
            for (var index = 0; index < listOfInstances.Count; index++)
            {
                var instance = listOfInstances[index];
                if (instance != null && (instance.Equals(instanceName, StringComparison.Ordinal) ||
                                         instance.StartsWith("KrcVrc", StringComparison.OrdinalIgnoreCase)))
                {
                    return index;
                }
            }
            return -1;
        }
    }
}
