namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using System;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.ToolBaseManagement.ViewModel;
    using LdcViewModel = BelneVel.ToolBaseManagement.Merge.ViewModel.LdcViewModel;

    /// <summary>
    /// Defines the <see cref="ToolMergeElement" />.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("[{Index}] {Name} : {Frame}")]
    internal class ToolMergeElement : ToolBaseMergeElement, IEquatable<ToolMergeElement>
    {
        private LoadDataDeterminationViewModel loadDataDeterminationViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolMergeElement"/> class.
        /// </summary>
        /// <param name="index">The index <see cref="int"/>.</param>
        /// <param name="name">The name <see cref="string"/>.</param>
        /// <param name="frame">The frame <see cref="Frame"/>.</param>
        /// <param name="type">The type <see cref="string"/>.</param>
        /// <param name="loadData">The load data <see cref="LoadData"/>.</param>
        /// <param name="loadDataCheck">The load data check <see cref="LdcReaction"/>.</param>
        public ToolMergeElement(
            int index,
            string name,
            Frame frame,
            string type,
            LoadData loadData,
            LdcReaction loadDataCheck) : base(index, name, frame, type)
        {
            // Load data and load data check are wrapped once in the constructor and cannot be
            // replaced later.
            this.LoadDataViewModel = new LoadDataViewModel(loadData);
            this.LoadDataCheckViewModel = new LdcViewModel(loadDataCheck);
        }

        /// <summary>
        /// Gets the load data.
        /// </summary>
        public LoadData LoadData => this.LoadDataViewModel.LoadData;

        /// <summary>
        /// Gets the load data check.
        /// </summary>
        public LdcReaction LoadDataCheck => this.LoadDataCheckViewModel.LoadDataCheck;
        
        /// <summary>
        /// Set after construction by the factory. Its Mode takes part in equality through
        /// LoadDataMode.
        /// </summary>
        public LoadDataDeterminationViewModel LoadDataDeterminationViewModel
        {
            get
            {
                return this.loadDataDeterminationViewModel;
            }

            set
            {
                if (Equals(value, this.loadDataDeterminationViewModel))
                {
                    return;
                }

                this.loadDataDeterminationViewModel = value;
                this.FirePropertyChanged(() => this.LoadDataDeterminationViewModel);
            }
        }

        public LdcViewModel LoadDataCheckViewModel { get; }

        /// <summary>
        /// Without a determination view model, the mode counts as Calculated for equality and
        /// hashing.
        /// </summary>
        public LoadDataMode LoadDataMode => this.LoadDataDeterminationViewModel?.Mode ?? LoadDataMode.Calculated;

        public LoadDataViewModel LoadDataViewModel { get; }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="left">The left <see cref="ToolMergeElement"/>.</param>
        /// <param name="right">The right <see cref="ToolMergeElement"/>.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool operator ==(ToolMergeElement left, ToolMergeElement right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// The not equals.
        /// </summary>
        /// <param name="left">The left <see cref="ToolMergeElement"/>.</param>
        /// <param name="right">The right <see cref="ToolMergeElement"/>.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool operator !=(ToolMergeElement left, ToolMergeElement right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // base.GetType() returns the same runtime type as GetType(), so this requires an exact
            // type match.
            if (obj.GetType() != base.GetType())
            {
                return false;
            }

            return this.Equals((ToolMergeElement)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // This extends the base hash with the same three fields that the typed Equals
                // adds.
                int hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ this.LoadData.GetHashCode();
                hashCode = (hashCode * 397) ^ this.LoadDataCheck.GetHashCode();
                hashCode = (hashCode * 397) ^ this.LoadDataMode.GetHashCode();
                return hashCode;
            }
        }

        public bool Equals(ToolMergeElement other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // IsSupported and the determination view model's other state do not affect equality.
            // Only the resulting mode does.
            return base.Equals(other) && Equals(this.LoadData, other.LoadData)
                   && Equals(this.LoadDataCheck, other.LoadDataCheck)
                   && Equals(this.LoadDataMode, other.LoadDataMode);
        }
    }
}
