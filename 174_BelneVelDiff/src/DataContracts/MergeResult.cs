using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Represents the result of a merge operation.
    /// </summary>
    public class MergeResult : IDisposable
    {
        #region private members

        private readonly ICollection<MergeResult> subResults;
        private bool disposedValue;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string message = string.Empty;

        #endregion

        #region constructor

        /// <summary>
        /// Copies the object references, selection and change type from the comparison at
        /// construction. Later changes to the comparison are not reflected here.
        /// </summary>
        public MergeResult([NotNull]IComparisonResult comparisonResult, MergeResult parentResult)
        {
            if (comparisonResult == null)
            {
                throw new ArgumentNullException(nameof(comparisonResult));
            }

            ParentResult = parentResult;
            ComparisonResult = comparisonResult;
            ActualObject = comparisonResult.ActualObject;
            CompareObject = comparisonResult.CompareObject;
            IsActualObjectSelected = comparisonResult.IsActualObjectSelected;
            ChangeType = comparisonResult.ChangeType;
            // Starts true, so a result without children counts as having succeeded children.
            ChildrenSucceeded = true;

            subResults = new Collection<MergeResult>();

            // A child registers itself with its parent, so creating results top-down builds the
            // tree. A parent must exist before its children.
            if (parentResult != null)
            {
                parentResult.subResults.Add(this);
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Retrieves the comparison result this merge result is based on.
        /// </summary>
        public IComparisonResult ComparisonResult { get; private set; }

        /// <summary>
        /// Gets the parent <see cref="MergeResult"/> or <see langword="null"/> for the root object.
        /// </summary>
        public MergeResult ParentResult { get; private set; }

        /// <summary>
        /// Retrieves the sub results.
        /// </summary>
        public IEnumerable<MergeResult> SubResults => subResults;

        /// <summary>
        /// Gets the domain object we want to merge with.
        /// </summary>
        public object ActualObject { get; internal set; }

        /// <summary>
        /// Gets the domain object for which we want to merge with the actual domain object.
        /// </summary>
        public object CompareObject { get; private set; }

        /// <summary>
        /// Returns the error message.
        /// </summary>
        public string Message
        {
            get => message;

            set
            {
                message = value;
            }
        }

        /// <summary>
        /// A value indicating whether the merge succeeded.
        /// </summary>
        public bool Succeeded { get; set; }

        /// <summary>
        /// A value indicating whether the merge of the sub results succeeded.
        /// </summary>
        public bool ChildrenSucceeded { get; set; }

        /// <summary>
        /// Gets the <see cref="ChangeType"/> of the underlying comparison.
        /// </summary>
        public ChangeType ChangeType { get; private set; }

        /// <summary>
        /// Gets whether to replace the current <see cref="ActualObject"/> with the <see cref="CompareObject"/> or keeping the <see cref="ActualObject"/>.
        /// </summary>
        public bool? IsActualObjectSelected { get; private set; }


        #endregion

        #region Dispose pattern

        /// <summary>
        /// Disposal cascades through all sub results and releases the object references; repeated
        /// calls do nothing. A disposed child stays in its parent's list until the parent is
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Recursively dispose all sub result elements
                    foreach (var subResult in SubResults)
                    {
                        subResult.Dispose();
                    }

                    subResults.Clear();
                    ActualObject = null;
                    CompareObject = null;
                    disposedValue = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
