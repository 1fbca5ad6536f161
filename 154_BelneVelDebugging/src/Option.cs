/*
 * Base for options: holds a description plus an optional Name and Owner, and raises
 * PropertyChanged either under an explicit property name or under its own Name.
 */
using System.ComponentModel;

namespace BelneVel.Debugging
{
    public class Option : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        public string Description { get; set; }

        public string Name { get; set; }

        public INotifyable Owner { get; set; }

        /// <summary>
        /// Forwards the change to the owner under this option's Name, and does nothing unless both
        /// are set.
        /// </summary>
        public void NotifyParentAbouteChange()
        {
            if (Name != null && Owner != null)
            {
                Owner.RaisePropertyChanged(Name);
            }
        }

        #endregion

        #region RaisePropertyChanged

        /// <summary>
        /// Manually raises the property changed event.
        /// </summary>
        public void RaisePropertyChanged()
        {
            // Unlike the overload taking a name, this one stays silent when Name is unset.
            if (Name == null)
            {
                return;
            }

            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(this.Name));
            }
        }

        /// <summary>
        /// Manually raises the property changed event.
        /// </summary>
        /// <param name="name">name of property to raise changes about</param>
        public void RaisePropertyChanged(string name)
        {
            // There is no Name check here, so the given name is raised even when this option has
            // no Name.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
