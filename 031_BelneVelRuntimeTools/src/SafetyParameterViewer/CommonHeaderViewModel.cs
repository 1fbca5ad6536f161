using System.ComponentModel;
using BelneVel.SafetyConfig.Common.SafFileSerializer;

namespace BelneVel.RuntimeTools.SafetyParameterViewer
{
    /// <summary>
    /// Binding wrapper around the common header of a safety parameter file (CRC, data length, time stamp, version);
    /// each setter writes into the wrapped header and notifies only on a real change.
    /// </summary>
    public class CommonHeaderViewModel : INotifyPropertyChanged
    {
        private readonly CommonFileHeader header;

        public CommonHeaderViewModel(CommonFileHeader header)
        {
            this.header = header;
        }

        public event PropertyChangedEventHandler PropertyChanged;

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

        public ulong TimeStamp
        {
            get
            {
                return this.header.TimeStamp;
            }
            set
            {
                if (this.header.TimeStamp != value)
                {
                    this.header.TimeStamp = value;
                    this.OnPropertyChanged("TimeStamp");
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

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
