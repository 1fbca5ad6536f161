/*
 * Exposes the Snn section of a CsTunid file for binding. Setters write through to the wrapped
 * object and raise PropertyChanged only when the value differs. Time is shown as a span formatted
 * from milliseconds, and Date is formatted with the CIP Safety date helper.
 */
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid;
using System.ComponentModel;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsTunid
{
    public class SnnViewModel : INotifyPropertyChanged
    {
        private readonly CsTunidSnn snn;

        public SnnViewModel(CsTunidSnn snn)
        {
            this.snn = snn;
        }

        public uint Time
        {
            get { return this.snn.Time; }
            set
            {
                if (this.snn.Time != value)
                {
                    this.snn.Time = value;
                    this.OnPropertyChanged(nameof(this.Time));
                }
            }
        }

        /// <summary>
        /// Recomputed from Time on every read, so it always matches the current value.
        /// </summary>
        public string TimeFormatted => CipSafetyHelpers.GetTimeSpanFromMilliseconds(this.Time);

        public ushort Date
        {
            get { return this.snn.Date; }
            set
            {
                if (this.snn.Date != value)
                {
                    this.snn.Date = value;
                    this.OnPropertyChanged(nameof(this.Date));
                }
            }
        }

        /// <summary>
        /// Derived from the 16-bit Date on each read, through the shared CIP Safety helper.
        /// </summary>
        public string DateFormatted => CipSafetyHelpers.GetDateForCipSafety(this.Date);

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
