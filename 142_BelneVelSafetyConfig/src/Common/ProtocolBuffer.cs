namespace BelneVel.SafetyConfig.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.Serialization;

    using CoreUtil.Attributes;
    using BelneVel.Common.ViewModel;

    /// <summary>
    ///     Buffer of protocol entries with a maximum number of entries.
    /// </summary>
    public class ProtocolBuffer : PropertyChangedNotifier
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProtocolBuffer" /> class with 200 entries at most.
        /// </summary>
        [UseAsMockUp]
        public ProtocolBuffer()
            : this(200)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProtocolBuffer" /> class.
        /// </summary>
        /// <param name="maxEntrySize">The maximum number of entries.</param>
        /// <exception cref="ArgumentOutOfRangeException">If the maximum is not positive.</exception>
        public ProtocolBuffer(int maxEntrySize)
        {
            // With a maximum of 0, Add would call RemoveAt(0) on an empty list.
            if (maxEntrySize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxEntrySize));
            }

            // MaxEntrySize is excluded from XML, so a deserialized buffer built by the
            // parameterless constructor has the default of 200.
            MaxEntrySize = maxEntrySize;
            Entries = new ObservableCollection<ProtocolEntry>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the protocol entries.
        /// </summary>
        public ObservableCollection<ProtocolEntry> Entries { get; set; }

        /// <summary>
        ///     Gets the maximum number of entries.
        /// </summary>
        [XmlIgnore]
        public int MaxEntrySize { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Adds a new entry; the oldest entry is removed if the buffer is full.
        /// </summary>
        /// <param name="messageKey">The message key.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>The added entry.</returns>
        public ProtocolEntry Add(string messageKey, params string[] messageParams)
        {
            ProtocolEntry entry = new ProtocolEntry(messageKey, messageParams);

            // Collections bound in WPF must be changed on the dispatcher thread. The IsAlive check
            // skips marshalling once the UI thread has ended. Without an application, the entry is
            // added directly.
            if (Application.Current != null
                && Application.Current.Dispatcher.Thread.IsAlive
                && !Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke is synchronous, so the entry is in the list when it is returned.
                Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new Action<ProtocolEntry>(AddEntry),
                    entry);
            }
            else
            {
                AddEntry(entry);
            }

            return entry;
        }

        private void AddEntry(ProtocolEntry entry)
        {
            // The oldest entry is removed before adding, so Count never goes above MaxEntrySize
            // through Add.
            if (Entries.Count >= MaxEntrySize)
            {
                Entries.RemoveAt(0);
            }

            Entries.Add(entry);
        }

        /// <summary>
        ///     Moves the given entry to the end and sets its time stamp to now.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        public void Update(ProtocolEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            // Removing and re-adding keeps the list ordered by time stamp, newest last.
            Entries.Remove(entry);
            entry.Timestamp = DateTime.Now;
            Entries.Add(entry);
        }

        /// <summary>
        ///     Updates the culture dependent messages of all entries.
        /// </summary>
        public void UpdateCultureDependentEntries()
        {
            // Call this after the UI culture changes.
            foreach (ProtocolEntry entry in Entries)
            {
                entry.UpdateCultureDependentMessage();
            }
        }

        #endregion
    }
}
