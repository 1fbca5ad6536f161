/*
 * Carries the settings for one merge: the object store given to the constructor, an optional
 * device controller and transaction name, and a flag that asks for the solution to be saved
 * afterwards. The protocol flag is not stored here; it is read fresh from the stored diff
 * configuration on every access.
 */
using System;
using Syritia.ObjectStore;
using Syritia.Components;
using BelneVel.Atoms.Device;

namespace BelneVel.Diff.DataContracts
{

    public class MergeOptions
    {
        public MergeOptions(IObjectStore objectStore)
        {
            ObjectStore = objectStore;
        }

        #region public properties

        public IObjectStore ObjectStore { get; private set; }

        public IDeviceController DeviceController { get; set; }

        public string TransactionName { get; set; }

        public bool MergeProtocolEnabled
        {
            get
            {
                try
                {
                    // A missing entry under the key, or an entry of another type, falls back to a
                    // default configuration. Any exception thrown while reading yields false,
                    // including the NullReferenceException raised when GetService returns no
                    // service.
                    var configurationService = ObjectStore.GetService<ISyritiaConfigurationService>();

                    var diffMergeConfiguration = configurationService.ReadConfiguration("BelneVel.Diff.Configuration") as DiffMergeConfiguration;

                    diffMergeConfiguration = diffMergeConfiguration ?? new DiffMergeConfiguration();

                    return diffMergeConfiguration.MergeProtocolEnabled;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool SaveSolutionAfterMerge { get; internal set; }
        #endregion
    }
}
