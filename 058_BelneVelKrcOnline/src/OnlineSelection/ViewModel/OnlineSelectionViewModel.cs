/*
 * Defines the device tree nodes and the keyed cell collection used by the online-selection view
 * model. DeviceInfoViewModel wraps one FullDeviceInfo as a leaf under a CellViewModel. Its
 * IsVisible applies the filters in order: type, then version, then free text. A text match in the
 * parent cell's name shows all of that cell's devices. Selecting a device records it as the root's
 * SelectedNode and closes the dialog with true. Update swaps in fresh data for the same Id and
 * refreshes Name.
 */
using System.Linq.Expressions;
using BelneVel.KrcOnline.OnlineSelectionControl.ViewModel;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.OnlineSelection.ViewModel
{
    /// <summary>
    /// Collection of <see cref="CellViewModel"/>
    /// </summary>
    public class CellCollection : CoreUtil.Collections.ObjectModel.ObservableKeyedCollection<string, CellViewModel>
    {
        protected override string GetKeyForItem(CellViewModel item)
        {
            // Cells are keyed by Key, which for CellViewModel is its id.
            return item.Key;
        }
    }

    /// <summary>
    ///  Wraps a <see cref="FullDeviceInfo"/> for <see cref="OnlineSelectionViewModel"/>
    /// </summary>
    public class DeviceInfoViewModel : TreeNodeViewModel
    {
        public FullDeviceInfo DeviceInfo { get; private set; }

        public DeviceInfoViewModel(CellViewModel cellViewModel, OnlineSelectionViewModel onlineSelectionViewModel,  FullDeviceInfo deviceInfo)
            : base(cellViewModel, onlineSelectionViewModel)
        {
            DeviceInfo = deviceInfo;
        }

        public override string Id
        {
            get { return DeviceInfo.Id; }
        }

        public override bool IsVisible
        {
            get
            {
                // check for property filter
                if (TypeFilter != null && TypeFilter != RootViewModel.LocalizedShowAllText)
                {
                    // The type filter must match exactly and with case. A device whose Type is
                    // null is hidden whenever a type filter is active.
                    if(!TypeFilter.Equals(DeviceInfo.Type))
                    {
                        return false;
                    }
                }

                // VersionFilter takes precedence, and VersionText is used only when VersionFilter
                // is null or the show-all text. Both match by prefix: filter "8.3" keeps firmware
                // "8.3.12" and hides "8.2.1". A device with null firmware passes both.
                if (VersionFilter != null && VersionFilter != RootViewModel.LocalizedShowAllText)
                {
                    var firmwareVerion = DeviceInfo.FirmwareVersion;
                    if (firmwareVerion != null && !firmwareVerion.StartsWith(VersionFilter))
                    {
                        return false;
                    }
                }
                else if (VersionText != null && VersionText != RootViewModel.LocalizedShowAllText)
                {
                    var firmwareVerion = DeviceInfo.FirmwareVersion;
                    if(firmwareVerion != null && !firmwareVerion.StartsWith(VersionText))
                    {
                        return false;
                    }
                }

                // if the typed text not ends, every thing should be visible
                if (string.IsNullOrEmpty(FilterText))
                    return true;

                // if parent (cell) contains texts then every device there should be visible
                var cell = Parent as CellViewModel;
                // From here on FilterText is not empty. The search order is: cell-name match, then
                // device name ignoring case, then base address with case, then Id ignoring case.
                if(cell != null && cell.ContainsFilterText)
                    return true;

                // check if text is contained in name
                if (Name.ToLower().Contains(FilterText.ToLower()))
                    return true;

                // check if text is contained in base address
                if (DeviceInfo != null && DeviceInfo.BaseAddress != null && DeviceInfo.BaseAddress.Contains(FilterText))
                    return true;

                // check if text is contained in ID which contains the serial nmber for robot controller
                if (Id.ToLower().Contains(FilterText.ToLower()))
                    return true;

                // The code reaches this line only when FilterText matches none of the cell name,
                // device name, base address or Id.
                return false;
            }
        }

        public override string Key
        {
            get { return DeviceInfo.Id; }
        }

        public override string Name
        {
            // Name joins the device name and host name with a space, so the text filter also finds
            // host names.
            get { return DeviceInfo.Name + " " + DeviceInfo.HostName ; }
        }

        public override void Selected()
        {
            // The node is recorded as selected before the view closes, so the selection is in
            // place when the dialog returns true. Without a view, only the selection is made.
            RootViewModel.SelectedNode = this;
            if (RootViewModel.View != null)
            {
                RootViewModel.View.Close(true);
            }
            base.Selected();
        }

        public override void Update(FullDeviceInfo newDeviceInfo)
        {
            // The Id must stay the same because it is this node's Key in its collection. A device
            // with a different Id throws ArgumentException.
            if (DeviceInfo.Id != newDeviceInfo.Id)
            {
                throw new System.ArgumentException("Id invalid! Only an update of the current DeviceInfo is allowed!", "newDeviceInfo");
            }

            DeviceInfo = newDeviceInfo;
            // Only Name is reported as changed, because visibility is not raised here.
            FirePropertyChanged(() => Name);
        }
    }
}
