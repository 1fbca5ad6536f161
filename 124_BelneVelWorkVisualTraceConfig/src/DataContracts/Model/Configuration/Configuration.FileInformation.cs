using System;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using JetBrains.Annotations;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// Two entries are treated as the same when FileName and GroupingIdentifier both match.
    /// DisplayName and TraceConfigurationType are not compared.
    /// </summary>
    public class ConfigInfoComparer : IEqualityComparer<TraceConfigurationFileInformation>
    {
        /// <summary>
        /// Both arguments must be non-null. A null argument throws ArgumentNullException instead of
        /// returning false.
        /// </summary>
        public bool Equals([NotNull] TraceConfigurationFileInformation x, [NotNull] TraceConfigurationFileInformation y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new ArgumentNullException("y");
            }

            // Although the variable is named after the display name, this compares FileName with
            // ordinal string equality.
            var displayNameEqual = x.FileName == y.FileName;
            var groupingIdentiefierEqual = x.GroupingIdentifier == y.GroupingIdentifier;
            return displayNameEqual && groupingIdentiefierEqual;
        }

        /// <summary>
        /// obj, its FileName and its GroupingIdentifier must be non-null, or this throws
        /// NullReferenceException. Entries that Equals treats as equal always get the same hash.
        /// </summary>
        public int GetHashCode(TraceConfigurationFileInformation obj)
        {
            return obj.FileName.GetHashCode() & obj.GroupingIdentifier.GetHashCode();
        }
    }

    /// <summary>
    /// Describes one selectable configuration file and the UI group it belongs to.
    /// </summary>
    public class TraceConfigurationFileInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigurationFileInformation"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="traceConfigurationType">Type of the trace config.</param>
        public TraceConfigurationFileInformation([NotNull] string fileName, [NotNull]string displayName, TraceConfigurationType traceConfigurationType)
        {
            // The null check comes first, so null gets ArgumentNullException and only an empty
            // string reaches the ArgumentException below.
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName must not be empty");
            }

            if (displayName == null)
            {
                throw new ArgumentNullException("displayName");
            }

            if (string.IsNullOrEmpty(displayName))
            {
                throw new ArgumentException("displayName must not be empty");
            }

            DisplayName = displayName;
            FileName = fileName;
            TraceConfigurationType = traceConfigurationType;
            // The group starts as the enum name, for example "UserSpecific". The public setter can
            // change it later, which also changes how ConfigInfoComparer matches this entry.
            GroupingIdentifier = traceConfigurationType.ToString();
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; private set; }

        /// <summary>
        /// Identifies a group via a string (is used to group the items in the UI)
        /// </summary>
        public string GroupingIdentifier { get; set; }

        /// <summary>
        /// Set only in the constructor. Reassigning GroupingIdentifier does not change it.
        /// </summary>
        public TraceConfigurationType TraceConfigurationType { get; private set; }
    }
}
