using System.ComponentModel;
using BelneVel.SafetyConfig.Common.SafFileSerializer;

namespace BelneVel.RuntimeTools.SafetyParameterViewer
{
    /// <summary>
    /// Binding wrapper around the common sub header of a safety parameter file: the number of records and the
    /// version parts; each setter writes into the wrapped header and notifies only on a real change.
    /// </summary>
    public class CommonSubHeaderViewModel : INotifyPropertyChanged
    {
        private readonly CommonSubHeader subHeader;

        public CommonSubHeaderViewModel(CommonSubHeader subHeader)
        {
            this.subHeader = subHeader;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public uint NumberOfRecords
        {
            get
            {
                return this.subHeader.NumberOfRecords;
            }
            set
            {
                if (this.subHeader.NumberOfRecords != value)
                {
                    this.subHeader.NumberOfRecords = value;
                    this.OnPropertyChanged("NumberOfRecords");
                }
            }
        }

        public ushort MajorVersionMajorPart
        {
            get
            {
                return this.subHeader.CommonVersionInformation.MajorVersionMajorPart;
            }
            set
            {
                if (this.subHeader.CommonVersionInformation.MajorVersionMajorPart != value)
                {
                    this.subHeader.CommonVersionInformation.MajorVersionMajorPart = value;
                    this.OnPropertyChanged("MajorVersionMajorPart");
                }
            }
        }

        public ushort MajorVersionMinorPart
        {
            get
            {
                return this.subHeader.CommonVersionInformation.MajorVersionMinorPart;
            }
            set
            {
                if (this.subHeader.CommonVersionInformation.MajorVersionMinorPart != value)
                {
                    this.subHeader.CommonVersionInformation.MajorVersionMinorPart = value;
                    this.OnPropertyChanged("MajorVersionMinorPart");
                }
            }
        }

        public ushort MinorVersionMajorPart
        {
            get
            {
                return this.subHeader.CommonVersionInformation.MinorVersionMajorPart;
            }
            set
            {
                if (this.subHeader.CommonVersionInformation.MinorVersionMajorPart != value)
                {
                    this.subHeader.CommonVersionInformation.MinorVersionMajorPart = value;
                    this.OnPropertyChanged("MinorVersionMajorPart");
                }
            }
        }

        public ushort MinorVersionMinorPart
        {
            get
            {
                return this.subHeader.CommonVersionInformation.MinorVersionMinorPart;
            }
            set
            {
                if (this.subHeader.CommonVersionInformation.MinorVersionMinorPart != value)
                {
                    this.subHeader.CommonVersionInformation.MinorVersionMinorPart = value;
                    this.OnPropertyChanged("MinorVersionMinorPart");
                }
            }
        }

        /// <summary>The version as "major.minor.major.minor" parts.</summary>
        public string VersionText => string.Format(
            "{0}.{1}.{2}.{3}",
            this.MajorVersionMajorPart,
            this.MajorVersionMinorPart,
            this.MinorVersionMajorPart,
            this.MinorVersionMinorPart);

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
