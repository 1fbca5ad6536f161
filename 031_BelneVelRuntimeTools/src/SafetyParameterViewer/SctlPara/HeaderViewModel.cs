/*
 * Exposes the header of a deserialized parameter file (CRC, data length, device count and version)
 * as bindable properties over the wrapped SctlParaHeader. Edits made through a binding change that
 * header object in place. Each setter compares first and raises PropertyChanged with its own
 * property name only when the stored value differs. Nothing here validates values; for example,
 * DeviceCount is not checked against the number of device records.
 */
using System;
using System.ComponentModel;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    public class HeaderViewModel : INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// The same header object the deserialized root holds; this class keeps no copy of the
        /// values.
        /// </summary>
        private readonly SctlParaHeader header;

        #endregion

        #region constructors

        public HeaderViewModel(SctlParaHeader header)
        {
            this.header = header;
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        public uint Crc
        {
            get
            {
                return this.header.Crc;
            }
            set
            {
                if (this.header.Crc != value)
                {
                    this.header.Crc = value;
                    this.OnPropertyChanged("Crc");
                }
            }
        }

        public uint DataLength
        {
            get
            {
                return this.header.DataLength;
            }
            set
            {
                if (this.header.DataLength != value)
                {
                    this.header.DataLength = value;
                    this.OnPropertyChanged("DataLength");
                }
            }
        }

        public uint DeviceCount
        {
            get
            {
                return this.header.DeviceCount;
            }
            set
            {
                if (this.header.DeviceCount != value)
                {
                    this.header.DeviceCount = value;
                    this.OnPropertyChanged("DeviceCount");
                }
            }
        }

        public uint Version
        {
            get
            {
                return this.header.Version;
            }
            set
            {
                if (this.header.Version != value)
                {
                    this.header.Version = value;
                    this.OnPropertyChanged("Version");
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Does nothing when no handler is attached, because of the null-conditional invoke.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
