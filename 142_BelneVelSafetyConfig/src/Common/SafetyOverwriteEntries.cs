namespace BelneVel.SafetyConfig.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using CoreUtil.Attributes;
    using BelneVel.Common.ViewModel;

    /// <summary>
    ///     Collection of safety parameter overwrites.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class SafetyOverwriteEntries : PropertyChangedNotifier
    {
        #region Fields

        /// <summary>
        ///     The overwrite entries.
        /// </summary>
        private readonly ObservableCollection<SafetyOverwriteEntry> observableEntryCollection;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SafetyOverwriteEntries" /> class.
        /// </summary>
        public SafetyOverwriteEntries()
        {
            // The same instance is always returned by Overwrites, so callers edit it in place.
            observableEntryCollection = new ObservableCollection<SafetyOverwriteEntry>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the overwrite entries.
        /// </summary>
        public ObservableCollection<SafetyOverwriteEntry> Overwrites
        {
            get
            {
                return observableEntryCollection;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Adds a new overwrite entry.
        /// </summary>
        /// <param name="parameter">The parameter name.</param>
        /// <param name="value">The value.</param>
        /// <returns>The added entry.</returns>
        public SafetyOverwriteEntry Add(string parameter, string value)
        {
            SafetyOverwriteEntry entry = new SafetyOverwriteEntry(parameter, value);
            // There is no duplicate check. GetOverwrite returns the first of several entries with
            // the same name.
            observableEntryCollection.Add(entry);
            return entry;
        }

        /// <summary>
        ///     Gets the overwrite of the parameter with the given name (case insensitive).
        /// </summary>
        /// <param name="id">The parameter name.</param>
        /// <returns>The overwrite or <c>null</c>.</returns>
        public SafetyOverwriteEntry GetOverwrite(string id)
        {
            // The match is invariant and case-insensitive. A null id matches nothing and gives
            // null.
            return observableEntryCollection.FirstOrDefault(
                entry => entry.ParameterName.Equals(id, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        ///     Tries to get the overwrite of the parameter with the given name.
        /// </summary>
        /// <param name="id">The parameter name.</param>
        /// <param name="overwrite">The found overwrite or <c>null</c>.</param>
        /// <returns><c>true</c> if an overwrite was found.</returns>
        public bool TryGetOverwrite(string id, out SafetyOverwriteEntry overwrite)
        {
            // overwrite is null whenever false is returned.
            overwrite = GetOverwrite(id);
            return overwrite != null;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("Overwrites: {0}", Overwrites.Count);
        }

        #endregion
    }
}
