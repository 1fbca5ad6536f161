/*
 * Keeps FullDeviceInfo items in an observable keyed collection, so a device can be found by its Id
 * string.
 */
using System.Collections.ObjectModel;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.Collections
{
    /// <summary>
    /// Collection of <see cref="FullDeviceInfo"/>.
    /// </summary>
    public class ObservableKeyedDeviceInfoCollection :
        BelneVel.CoreUtil.Collections.ObjectModel.ObservableKeyedCollection<string, FullDeviceInfo>
    {
        protected override string GetKeyForItem(FullDeviceInfo item)
        {
            // Devices with equal Id map to one key, and the base collection handles such
            // duplicates.
            return item.Id;
        }
    }
}
