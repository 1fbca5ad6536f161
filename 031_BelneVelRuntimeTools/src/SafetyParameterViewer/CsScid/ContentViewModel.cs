/*
 * Wraps the content of a CsScid file for binding. Each setter writes through to the wrapped
 * content object and raises PropertyChanged only when the value actually changes. The formatted
 * properties turn the raw time and date numbers into display text on each read.
 */
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafFileSerializer.CsScid;
using System.ComponentModel;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsScid
{
    public class ContentViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The deserialized content object; every edit goes straight into it, so no separate copy
        /// is kept.
        /// </summary>
        private readonly CsScidContent content;

        public ContentViewModel(CsScidContent content)
        {
            this.content = content;
        }

        public uint Checksum
        {
            get { return this.content.Checksum; }
            set
            {
                if (this.content.Checksum != value)
                {
                    this.content.Checksum = value;
                    this.OnPropertyChanged(nameof(this.Checksum));
                }
            }
        }

        public uint Time
        {
            get { return this.content.Time; }
            set
            {
                if (this.content.Time != value)
                {
                    this.content.Time = value;
                    this.OnPropertyChanged(nameof(this.Time));
                }
            }
        }

        /// <summary>
        /// Treats Time as milliseconds and formats it through the CIP Safety helper; it is
        /// recomputed on every read.
        /// </summary>
        public string TimeFormatted => CipSafetyHelpers.GetTimeSpanFromMilliseconds(this.Time);

        public ushort Date
        {
            get { return this.content.Date; }
            set
            {
                if (this.content.Date != value)
                {
                    this.content.Date = value;
                    this.OnPropertyChanged(nameof(this.Date));
                }
            }
        }

        /// <summary>
        /// Formats the 16-bit Date value through the CIP Safety date helper.
        /// </summary>
        public string DateFormatted => CipSafetyHelpers.GetDateForCipSafety(this.Date);

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
