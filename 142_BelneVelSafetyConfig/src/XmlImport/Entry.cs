using System;
using System.ComponentModel;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// This class is a immutable representation of one entry in the IntelliSense.
    /// </summary>
    public class Entry : INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Entry"/> class.
        /// </summary>
        /// <param name="entry">entry</param>
        /// <param name="type">type</param>
        /// <param name="resourceAccessor">resourceAccessor</param>
        public Entry(ParseResult.MessageEntry entry, EntryType type, IResourceAccessor resourceAccessor)
        {
            // Both arguments are required because ResolvedKey dereferences the entry and the
            // accessor on every read.
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            if (resourceAccessor == null)
            {
                throw new ArgumentNullException("resourceAccessor");
            }

            MessageEntry = entry;
            Type = type;
            ResourceAccessor = resourceAccessor;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the xml element error.
        /// </summary>
        /// <value>The error.</value>
        public ParseResult.MessageEntry MessageEntry { get; set; }

        /// <summary>
        /// Gets or sets the resolved key.
        /// </summary>
        /// <value>The resolved key.</value>
        public string ResolvedKey
        {
            // Resolved on every read, so the text follows the current culture; nothing is stored.
            // It is null when the entry has no key. The entry's Parameter is handed to the
            // accessor together with the key.
            get
            {
                if (MessageEntry.Key != null)
                {
                    return ResourceAccessor.GetString(this, MessageEntry.Key, MessageEntry.Parameter);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public EntryType Type { get; set; }

        protected IResourceAccessor ResourceAccessor { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when [culture changed].
        /// </summary>
        public void OnCultureChanged()
        {
            // Since the resolved text is not cached, raising the change is enough to make bindings
            // read it again in the new culture.
            FirePropertyChanged("ResolvedKey");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fires a NotifyPropertyChanged Event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
