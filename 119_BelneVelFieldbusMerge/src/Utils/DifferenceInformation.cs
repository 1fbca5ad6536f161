using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.FieldbusMerge.Utils
{
    /// <summary>
    ///     Diff for view unit.
    /// </summary>
    public class DifferenceInformation : IDifferenceInformation
    {
        private readonly List<IDifferenceInformation> children;

        /// <summary>
        ///     Ctor for no changes.
        /// </summary>
        public DifferenceInformation(String header)
            : this(header, DifferenceInformationType.NoChange)
        {
        }

        /// <summary>
        /// Both texts share the header, e.g. header "Address" with 3 and 5 gives "Address 3" and
        /// "Address 5"; the line is typed NoChange.
        /// </summary>
        public DifferenceInformation(String header, Object oldValue, Object newValue)
            : this(GetFormatedText(header, oldValue), GetFormatedText(header, newValue))
        {
        }

        /// <summary>
        /// Only DeletedValue and NewValue are accepted; the missing side shows the header followed
        /// by a space and no value.
        /// </summary>
        public DifferenceInformation(String header, object value, DifferenceInformationType diffType)
        {
            DiffType = diffType;
            children = new List<IDifferenceInformation>();
            switch (diffType)
            {
                case DifferenceInformationType.DeletedValue:
                    OldValue = GetFormatedText(header, value);
                    NewValue = GetFormatedText(header, String.Empty);
                    break;
                case DifferenceInformationType.NewValue:
                    NewValue = GetFormatedText(header, value);
                    OldValue = GetFormatedText(header, String.Empty);
                    break;
                default:
                    // Any other type is rejected, so callers must use the header-only constructor
                    // for NoChange or others.
                    throw new ArgumentOutOfRangeException(nameof(diffType), diffType, null);
            }
        }

        public DifferenceInformation(String oldValue, String newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
            DiffType = DifferenceInformationType.NoChange;
            children = new List<IDifferenceInformation>();
        }

        /// <summary>
        /// Header-only node: both sides show the same text, used as a parent for child differences.
        /// </summary>
        public DifferenceInformation(String header, DifferenceInformationType diffType)
        {
            OldValue = header;
            NewValue = header;
            DiffType = diffType;
            children = new List<IDifferenceInformation>();
        }

        /// <summary>
        /// A header with the differences found below it: the line is typed Modified.
        /// </summary>
        public DifferenceInformation(String header, IEnumerable<IDifferenceInformation> modifications)
            : this(header, modifications, DifferenceInformationType.Modified)
        {
        }

        public DifferenceInformation(String header, IEnumerable<IDifferenceInformation> modifications, DifferenceInformationType diffType)
            : this(header, diffType)
        {
            children.AddRange(modifications);
        }

        /// <summary>
        /// A null value formats as empty, giving the header plus a trailing space.
        /// </summary>
        private static String GetFormatedText(String header, Object oldValue)
        {
            return $"{header} {oldValue}";
        }

        /// <summary>
        ///     Text left.
        /// </summary>
        public String OldValue { get; }

        /// <summary>
        ///     Text right.
        /// </summary>
        public String NewValue { get; }

        /// <summary>
        ///     Type
        /// </summary>
        public DifferenceInformationType DiffType { get; }

        /// <summary>
        ///     Sub modifications
        /// </summary>
        public IEnumerable<IDifferenceInformation> Children => children;

        /// <summary>
        /// Gets a value indicating whether [has differences] containing children differences.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has differences]; otherwise, <c>false</c>.
        /// </value>
        public bool HasDifferences => Children.Any();

        /// <summary>
        /// Adds a child.
        /// </summary>
        /// <param name="child">The child.</param>
        public void AddChild(IDifferenceInformation child)
        {
            // Null children are dropped so HasDifferences only counts real entries.
            if (child != null)
            {
                children.Add(child);
            }
        }

        /// <summary>
        /// Adds the children.
        /// </summary>
        /// <param name="differences">The differences.</param>
        public void AddChildren(IEnumerable<IDifferenceInformation> differences)
        {
            if (differences != null)
            {
                children.AddRange(differences);
            }
        }
    }
}
