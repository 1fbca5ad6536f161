using System.ComponentModel;
using BelneVel.Debugging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Events;
using BelneVel.Editors.Events;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// The view model of one editor options page: the options being edited, the option whose
    /// description is shown, and the editors' options-changed event on which every edit is published.
    /// </summary>
    public abstract class OptionsPageViewModel : INotifyPropertyChanged, INotifyable
    {
        private Option selectedOption;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the title shown above the page.
        /// </summary>
        public string OptionsTitle { get; set; }

        /// <summary>
        /// Gets or sets the options the page edits; set before <see cref="InitializeParameters"/>.
        /// </summary>
        public EditorOptions CurrentOptions { get; set; }

        /// <summary>
        /// Gets or sets the option whose name and description the page shows.
        /// </summary>
        public Option SelectedOption
        {
            get
            {
                return this.selectedOption;
            }

            set
            {
                this.selectedOption = value;
                this.RaisePropertyChanged(nameof(this.SelectedOption));
            }
        }

        /// <summary>
        /// Gets the editors' options-changed event; open editors apply what is published on it.
        /// </summary>
        protected EditorOptionsChanged OptionsChangedEvent
        {
            get
            {
                return EditorEvents.GetEvent<EditorOptionsChanged>();
            }
        }

        /// <summary>
        /// Creates the page's options from <see cref="CurrentOptions"/>.
        /// </summary>
        public abstract void InitializeParameters();

        public void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Publishes <see cref="CurrentOptions"/> to the open editors.
        /// </summary>
        protected void Publish()
        {
            this.OptionsChangedEvent.Publish(this.CurrentOptions);
        }
    }
}
