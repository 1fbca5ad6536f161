using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Represents the result of a compare operation.
    /// </summary>
    [DebuggerDisplay("DisplayName = {DisplayName} ChangeType = {ChangeType} IsActualObjectSelected = {IsActualObjectSelected}")]
    public class ComparisonResult : IComparisonResult, IDisposable
    {
        #region private member

        private string objectPath;
        private string name;

        #endregion
        #region constructor

        public ComparisonResult(object actual, object compare)
            : this(actual, compare, null)
        {
        }

        /// <summary>
        /// A new result adds itself to its parent's SubResults. Without a parent it becomes the
        /// root, and IsRootElement is true.
        /// </summary>
        public ComparisonResult(object actual, object compare, IComparisonResult parentResult)
        {
            SubResults = new List<IComparisonResult>();
            ActualObject = actual;
            CompareObject = compare;
            // null means no choice has been made yet between the actual and the compare object.
            IsActualObjectSelected = null;
            // Granted by default. Until it is set to false, the result counts toward visible
            // changes and visible sub results.
            AccessRightGranted = true;

            ParentResult = parentResult;
            if (parentResult != null)
            {
                parentResult.SubResults.Add(this);
            }
        }

        #endregion

        #region public properties


        /// <summary>
        /// Returns the name which will be used in the control,
        /// or the <see cref="DisplayName"/> if the name is not set.
        /// </summary>
        public string Name
        {
            get
            {
                // A null or empty name falls back to DisplayName, which may itself be null.
                if (string.IsNullOrEmpty(name))
                {
                    return DisplayName;
                }

                return name;
            }

            // ObjectPath is built from Name and cached on first read. For example, a parent path
            // "Robot/Axes" and a Name of "Axis1" give "Robot/Axes/Axis1". Setting Name afterwards
            // does not change the cached path.
            set => name = value;
        }

        /// <summary>
        /// The name which will be used in the control.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets the full path from compare starting with the root element.
        /// </summary>
        public string ObjectPath => objectPath ?? (objectPath = ParentResult != null ? ParentResult.ObjectPath + "/" + Name : Name);

        /// <summary>
        /// An object which represents the actual version of a data value or a complete data object.
        /// </summary>
        public object ActualObject { get; internal set; }

        /// <summary>
        /// An object which represents the object version of the value which should be compared with the actual.
        /// </summary>
        public object CompareObject { get; private set; }

        /// <summary>
        /// Set independently of IsActualObjectSelected; nothing in this class keeps the two in
        /// step.
        /// </summary>
        public object SelectedObject { get; set; }

        /// <summary>
        /// A value indicating whether the result has any visible changes.
        /// </summary>
        public bool HasVisibleChanges => AccessRightGranted && HasChanges;

        /// <summary>
        /// A value indicating whether the result has any changes, i. e. the <see cref="ChangeType"/> is not <see cref="ChangeType.None"/>.
        /// </summary>
        public bool HasChanges => ChangeType != ChangeType.None;

        /// <summary>
        /// A value indicating whether any sub result has any visible changes.
        /// </summary>
        public bool ChildrenHaveVisibleChanges { get; internal set; }

        /// <summary>
        /// A value indicating whether any sub result has any changes.
        /// </summary>
        public bool ChildrenHaveChanges { get; internal set; }

        /// <summary>
        /// Gets the <see cref="ChangeType"/> which represents the state of the change.
        /// </summary>
        public ChangeType ChangeType { get; set; }

        /// <summary>
        /// Gets the parent <see cref="ComparisonResult"/> or <see langword="null"/> for the root object.
        /// </summary>
        public IComparisonResult ParentResult { get; set; }

        public ICollection<IComparisonResult> SubResults { get; }

        /// <summary>
        /// Keeps children that are accessible themselves or have an accessible child. A blocked
        /// child therefore still shows when something below it can be written.
        /// </summary>
        public IEnumerable<IComparisonResult> VisibleSubResults => SubResults.Where(sr => sr.AccessRightGranted || sr.AnyChildHasAccessRightGranted);

        /// <summary>
        /// Gets whether this object was removed.
        /// </summary>
        public bool WasRemoved { get; internal set; }

        /// <summary>
        /// To show if the parent object has the right to access this property for write operations
        /// </summary>
        public bool AccessRightGranted { get; set; }

        /// <summary>
        /// Show if any child property of this object has the right to access this property for write operations
        /// </summary>
        public bool AnyChildHasAccessRightGranted { get; internal set; }

        /// <summary>
        /// Gets whether to replace the current <see cref="ActualObject"/> with the <see cref="CompareObject"/> or keeping the <see cref="ActualObject"/>.
        /// This value can be <c>null</c> if no selection has been made.
        /// </summary>
        public bool? IsActualObjectSelected { get; set; }

        /// <summary>
        /// Returns a value indicating whether this result is the root one.
        /// </summary>
        public bool IsRootElement => ParentResult is null;

        #endregion

        /// <summary>
        /// Used to store the formatted compare object name to improve performance in logging
        /// </summary>
        public string DisplayNameCompareObject { get; set; }

        /// <summary>
        /// Used to store the formatted actual object name to improve performance in logging
        /// </summary>
        public string DisplayNameActualObject { get; set; }

        #region Dispose pattern

        private bool disposedValue;
        
        /// <summary>
        /// Cascades to every sub result and drops the object and parent references; repeated calls
        /// return at once. The parent's SubResults still holds this result unless the parent is
        /// disposed too.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposedValue)
            {
                return;
            }

            if (disposing)
            {
                // Recursively dispose all sub result elements
                foreach (var subResult in SubResults)
                {
                    subResult.Dispose();
                }

                SubResults.Clear();
                ActualObject = null;
                CompareObject = null;
                SelectedObject = null;
                ParentResult = null;
            }

            disposedValue = true;
        }
      
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
