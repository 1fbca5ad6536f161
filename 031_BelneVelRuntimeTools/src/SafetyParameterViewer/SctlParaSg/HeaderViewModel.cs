/*
 * Holds the header fields shown for an SctlParaSg file (revision, language id and name, device
 * count and description) as values set by the constructor. The properties are plain
 * auto-properties, so assigning them raises no PropertyChanged even though the class implements
 * the interface.
 */
using System.ComponentModel;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlParaSg
{
    public class HeaderViewModel : INotifyPropertyChanged
    {
        #region constructors

        public HeaderViewModel(uint revision, byte languageId, string language, uint deviceCount, string description)
        {
            this.Revision = revision;
            this.LanguageId = languageId;
            this.Language = language;
            this.DeviceCount = deviceCount;
            this.Description = description;
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        public string Description { get; set; }

        public uint DeviceCount { get; set; }

        public string Language { get; set; }

        public byte LanguageId { get; set; }

        public uint Revision { get; set; }

        #endregion

        #region methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
