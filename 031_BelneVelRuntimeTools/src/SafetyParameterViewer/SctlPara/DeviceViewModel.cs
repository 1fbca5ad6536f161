/*
 * Presents one device record from a deserialized parameter file as bindable properties: CRC, data
 * length, location and timestamp. Reads and writes go straight to the wrapped Device. The
 * parameter list is built on first read from the parent's device description, not from the device
 * record, so every device under the same parent gets rows for the same bitstreams and parameter
 * groups. Each row then reads its own bytes out of this device's ParameterData through the Device
 * property.
 */
using System.Collections.Generic;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;
using System;
using System.ComponentModel;
using Device = BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara.Device;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    public class DeviceViewModel : INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Supplies the shared DeviceDescription from which the parameter rows are built.
        /// </summary>
        private readonly SctlParaSafViewModel parent;
        private List<ParameterBaseViewModel> parameters;

        #endregion

        #region constructors

        public DeviceViewModel(SctlParaSafViewModel parent, Device device)
        {
            this.parent = parent;
            this.Device = device;
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        /// <summary>
        /// Each setter in this class raises PropertyChanged only when the value actually differs,
        /// so writing the same value again notifies nobody.
        /// </summary>
        public uint Crc
        {
            get
            {
                return this.Device.ParameterCrc;
            }
            set
            {
                if (this.Device.ParameterCrc != value)
                {
                    this.Device.ParameterCrc = value;
                    this.OnPropertyChanged("Crc");
                }
            }
        }

        public uint DataLength
        {
            get
            {
                return this.Device.DataLength;
            }
            set
            {
                if (this.Device.DataLength != value)
                {
                    this.Device.DataLength = value;
                    this.OnPropertyChanged("DataLength");
                }
            }
        }

        public uint Location
        {
            get
            {
                return this.Device.Location;
            }
            set
            {
                if (this.Device.Location != value)
                {
                    this.Device.Location = value;
                    this.OnPropertyChanged("Location");
                }
            }
        }

        /// <summary>
        /// Built once and cached, so later changes to the description are not picked up. Bitstream
        /// rows and parameter rows are merged into one list ordered by bit offset: for example, a
        /// bitstream at bit 0 comes before a parameter at byte 2 (bit 16). List.Sort is not stable,
        /// so entries with equal offsets may come out in any order.
        /// </summary>
        public List<ParameterBaseViewModel> Parameters
        {
            get
            {
                if (this.parameters == null)
                {
                    this.parameters = new List<ParameterBaseViewModel>();

                    foreach (var bitStream in this.parent.DeviceDescription.Bitstreams)
                    {
                        this.parameters.Add(new BitStreamParameterViewModel(this, bitStream));
                    }

                    foreach (var group in this.parent.DeviceDescription.ParamGroups)
                    {
                        foreach (var param in group.Parameters)
                        {
                            this.parameters.Add(new ParameterViewModel(this, param));
                        }
                    }

                    // Sort with BitOffset
                    this.parameters.Sort((x, y) => x.BitOffset.CompareTo(y.BitOffset));
                }

                return this.parameters;
            }
        }

        public UInt64 TimeStamp
        {
            get
            {
                return this.Device.TimeStamp;
            }
            set
            {
                if (this.Device.TimeStamp != value)
                {
                    this.Device.TimeStamp = value;
                    this.OnPropertyChanged("TimeStamp");
                    // TimeStampAsDateTime is derived from TimeStamp, so bindings to it must be
                    // notified as well.
                    this.OnPropertyChanged("TimeStampAsDateTime");
                }
            }
        }

        /// <summary>
        /// Treats the raw value as ticks counted from the start of 1601 rather than year 1,
        /// shifting by 1600 years in both directions. A stored 0 reads back as 1 January 1601, and
        /// setting that date stores 0 again. The setter goes through TimeStamp, so both change
        /// notifications fire.
        /// </summary>
        public DateTime TimeStampAsDateTime
        {
            get
            {
                return new DateTime((long)this.TimeStamp).AddYears(1600);
            }

            set
            {
                this.TimeStamp = (ulong)(value.AddYears(-1600).Ticks);
            }
        }

        /// <summary>
        /// Parameter rows use this to reach ParameterData.
        /// </summary>
        internal Device Device { get; }

        #endregion

        #region methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
