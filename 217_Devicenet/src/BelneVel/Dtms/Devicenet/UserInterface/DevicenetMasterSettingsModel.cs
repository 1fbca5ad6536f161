/*
 * Editable row model for one child of the master gateway in the settings view. It holds the
 * current and the original name, MAC id and active flag. Each setter recomputes Modified, and name
 * and MAC id also recompute IsValid. Both raise PropertyChanged for Image as well, so a bound view
 * refreshes its status icon. Create builds one model per child of the master's first channel from
 * the stored settings. When no name is stored, it uses the device type's name with invalid
 * characters removed.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using BelneVel.Dtms.Common.Devicenet;

namespace BelneVel.Dtms.Devicenet.UserInterface
{
    internal class DevicenetMasterSettingsModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared icons: invalid, modified, and a 1x1 blank bitmap for unchanged rows.
        /// </summary>
        private static readonly Image InvalidImage = new Bitmap(DtmUserInterfaceBase.IconInvalid.ToBitmap(), 16, 16);
        private static readonly Image ModifiedImage = new Bitmap(DtmUserInterfaceBase.IconValidChanged.ToBitmap(), 16, 16);
        private static readonly Image UnmodifiedImage = new Bitmap(1, 1);

        private readonly string originalDeviceName;
        private readonly bool originalIsActive;
        private readonly UInt16 originalMacId;
        private string deviceName;
        private bool isActive;
        private bool isValid;
        private UInt16 macId;
        private bool modified;


        /// <summary>
        /// Starts unmodified and valid without running CheckIsValid, so a stored out-of-range MAC
        /// id shows as valid until it is edited.
        /// </summary>
        private DevicenetMasterSettingsModel(string systemTag, string deviceName, UInt16 macId, bool isActive)
        {
            this.modified = false;
            this.isValid = true;
            this.SystemTag = systemTag;
            this.deviceName = originalDeviceName = deviceName;
            this.macId = originalMacId = macId;
            this.isActive = originalIsActive = isActive;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invalid takes priority over modified.
        /// </summary>
        public Image Image
        {
            get
            {
                if (!this.isValid)
                {
                    return InvalidImage;
                }

                return this.modified ? ModifiedImage : UnmodifiedImage;
            }
        }

        public string DeviceName
        {
            get { return this.deviceName; }
            set
            {
                // Trimmed before comparing, so setting " Node " on a row named "Node" raises no
                // event.
                if (value != null)
                    value = value.Trim();
                if (this.deviceName != value)
                {
                    this.deviceName = value;
                    this.CheckModified();
                    this.CheckIsValid();
                    this.FirePropertyChanged("DeviceName");
                }
            }
        }

        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                if (this.isActive != value)
                {
                    this.isActive = value;
                    this.CheckModified();
                    this.FirePropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Also raises Image, because the icon depends on validity.
        /// </summary>
        public bool IsValid
        {
            get { return this.isValid; }
            set
            {
                if (this.isValid != value)
                {
                    this.isValid = value;
                    this.FirePropertyChanged("IsValid");
                    this.FirePropertyChanged("Image");
                }
            }
        }

        public UInt16 MacId
        {
            get { return this.macId; }
            set
            {
                if (this.macId != value)
                {
                    this.macId = value;
                    this.CheckModified();
                    this.CheckIsValid();
                    this.FirePropertyChanged("MacId");
                }
            }
        }

        /// <summary>
        /// Also raises Image, because the icon depends on this flag.
        /// </summary>
        public bool Modified
        {
            get { return this.modified; }
            set
            {
                if (this.modified == value)
                    return;

                this.modified = value;
                this.FirePropertyChanged("Modified");
                this.FirePropertyChanged("Image");
            }
        }

        internal string SystemTag { get; private set; }

        public static List<DevicenetMasterSettingsModel> Create(EtherCatDevicenetMasterGatewayDtm dtm)
        {
            var result = new List<DevicenetMasterSettingsModel>();

            //Create settings models for all connected devices
            if (dtm.CommunicationChannels != null && dtm.CommunicationChannels.Count != 0)
            {
                foreach (var device in dtm.CommunicationChannels[0].Children)
                { 
                    var systemTag = dtm.GetSystemTag(device);
                    // Throws KeyNotFoundException if a child of the channel has no settings entry.
                    var settings = dtm.DeviceSettings[systemTag];
                    DTMParameterRoot root = FdtHelper.GetParameters(device);
                    result.Add(new DevicenetMasterSettingsModel(systemTag,
                        String.IsNullOrEmpty(settings.DeviceName) ?
                            root.fdt_DtmDeviceType.VersionInformation.name.DeviceNetProfibusDeviceNameRemoveInvalidChars() : settings.DeviceName,
                            settings.MacId,
                            settings.IsActive));
                }
            }
            return result;
        }

        internal void CheckIsValid()
        {
            // Example: MAC ids 0 and 64 are invalid and 1 to 63 pass, if the name also matches the
            // pattern.
            this.IsValid = this.MacId > 0 && this.MacId < 0x40 && RegularExpressions.ProfibusDeviceNetDeviceName.IsMatch(this.DeviceName);
        }

        private void CheckModified()
        {
            // Restoring all three values to their originals clears Modified again.
            this.Modified = this.DeviceName != originalDeviceName || this.MacId != originalMacId || this.IsActive != originalIsActive;
        }

        private void FirePropertyChanged(string name)
        {
            // With no subscribers the change is simply not announced.
            if (this.PropertyChanged == null)
            {
                return;
            }

            this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
