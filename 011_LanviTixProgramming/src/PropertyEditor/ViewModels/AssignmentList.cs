namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using LanviTix.ProgrammingCore.Statements;
    using TelveVo.Create3D;
    using SplineMotionStatement = LanviTix.Programming.TechnologyCore.Statements.SplineBlockStatement;

    /// <summary>
    /// An editable list of assignments kept in sync with the statement's Assignments property:
    /// every add, remove, move or edit writes the whole list back as one string.
    /// </summary>
    public class AssignmentList : ObservableCollection<Assignment>
    {
        /// <summary>
        /// The statement
        /// </summary>
        private readonly IPropertyContainer statement;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentList"/> class.
        /// </summary>
        /// <param name="statement">The statement.</param>
        public AssignmentList(IPropertyContainer statement)
        {
            this.statement = statement ?? throw new ArgumentNullException(nameof(statement));

            this.Initialize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        /// True if this instance is initialized, false otherwise.
        /// </value>
        private bool IsInitialized { get; set; }

        /// <summary>
        /// Gets the next valid name.
        /// </summary>
        /// <returns>The next possible name.</returns>
        public string GetNextValidName()
        {
            // Offers the first name from this set not yet used, compared without case; HashSet
            // order is not guaranteed, so the chosen name may vary. Returns null once all are
            // used.
            var possibleal = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "$VEL",
                "$ACC",
                "$TOOL",
                "$BASE",
                "$APO",
                "$CIRC_TYPE",
                "$ORI_TYPE",
                "$VEL_AXIS",
                "$ACC_AXIS",
                "$IPO_MODE",
                "$LOAD",
                "$GEAR_JERK",
                "$VEL_EXTAX",
                "$ACC_EXTAX",
                "$JERK",
                "$DERI",
                "$TENSION",
                "$SYNC_ID",
                "$ROTSYS",
                "$COLLMON_TOL_PRO",
                "$COLLMON_IDX",
                "$LOAD_A1",
                "$LOAD_A2",
                "$LOAD_A3",
                "$LASER_MODE",
                "$EXT_IPO_MODE",
                "$SPL_VEL_MODE",
                "$SPL_VEL_RESTR",
                "$SYNC_LIST",
                "$ECO_LEVEL",
                "$SPL_ORI_JOINT_AUTO",
                "$JOINT_OFFSET",
                "$MOTION_MODE",
                "$EX_AX_IGNORE"
            };

            foreach (var item in this.Items)
            {
                possibleal.Remove(item.Name);
            }

            return possibleal.FirstOrDefault();
        }

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var oldAssignments = e.OldItems?.OfType<Assignment>();
            var newAssignments = e.NewItems?.OfType<Assignment>();

            // Events are moved before persisting, so a Replace swaps handlers on the old and new
            // items.
            this.AttachEvents(oldAssignments, newAssignments);

            // Persisting before base raises CollectionChanged means listeners already see the
            // stored string updated.
            this.PersistAssignments();

            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Attaches the events.
        /// </summary>
        /// <param name="removedItems">The removed items.</param>
        /// <param name="addedItems">The added items.</param>
        private void AttachEvents(IEnumerable<Assignment> removedItems, IEnumerable<Assignment> addedItems)
        {
            foreach (var assignment in removedItems ?? Enumerable.Empty<Assignment>())
            {
                assignment.PropertyChanged -= this.OnAssignmentChanged;
            }

            foreach (var assignment in addedItems ?? Enumerable.Empty<Assignment>())
            {
                assignment.PropertyChanged += this.OnAssignmentChanged;
            }
        }

        /// <summary>
        /// Creates the assignment string.
        /// </summary>
        /// <returns>A string with all current assignments.</returns>
        private string CreateAssignmentString()
        {
            return SplineAssignments.BuildAssignmentsString(this.Items.Select(i => new KeyValuePair<string, string>(i.Name, i.Value)));
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // A missing property value is passed on as null, and the split helper decides what
            // that gives.
            foreach (var keyValuePair in SplineAssignments.SplitAssignmentsString(this.statement.GetPropertyValue<string>(nameof(SplineMotionStatement.Assignments), () => null)))
            {
                // The initializer sets Name and Value before the item is added, so it raises no
                // change event that is heard yet.
                this.Add(new Assignment(this)
                {
                    Name = keyValuePair.Key,
                    Value = keyValuePair.Value
                });
            }

            // Set only after loading, so the adds above do not write back the string they were
            // just read from.
            this.IsInitialized = true;
        }

        /// <summary>
        /// Called when [assignment changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnAssignmentChanged(object sender, PropertyChangedEventArgs e)
        {
            this.PersistAssignments();
        }

        /// <summary>
        /// Persists the assignments.
        /// </summary>
        private void PersistAssignments()
        {
            // Changes made during construction are not persisted.
            if (!this.IsInitialized)
            {
                return;
            }

            var value = this.CreateAssignmentString();
            this.statement.SetPropertyValue(nameof(SplineMotionStatement.Assignments), value);
        }
    }
}
