/*
 * Exposes the node id of a CsTunid Unid section for binding. The setter writes straight into the
 * wrapped object and raises PropertyChanged only when the value actually changes.
 */
using BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid;
using System.ComponentModel;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsTunid
{
    public class UnidViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The deserialized section; edits land in it directly, not in a copy.
        /// </summary>
        private readonly CsTunidUnid unid;

        public UnidViewModel(CsTunidUnid unid)
        {
            this.unid = unid;
        }

        public uint Nodeid
        {
            get => this.unid.Nodeid;
            set
            {
                if (this.unid.Nodeid != value)
                {
                    this.unid.Nodeid = value;
                    this.OnPropertyChanged(nameof(this.Nodeid));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
