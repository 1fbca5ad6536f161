namespace BelneVel.WorkOnline.Synchronization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Represents a pair of <see cref="Modification"/>s that are equivalent.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Bad code, needs refactoring.")]
    public abstract class SyncItem
    {
        private string errorDescription;

        private bool existsOnTarget;

        private bool isActive;

        private IEnumerable<ISyncAction> synchronizationActions;

        private SyncResult synchronizationResult;

        /// <summary>
        /// Creates a new instance of the <see cref="SyncItem" /> class.
        /// </summary>
        protected SyncItem()
        {
            this.DependsOn = new List<SyncItem>();
            this.Dependents = new List<SyncItem>();
            this.Children = new List<SyncItem>();
        }

        /// <summary>
        /// Occurs when the value of the <see cref="ErrorDescription"/> property changes.
        /// </summary>
        public virtual event EventHandler ErrorDescriptionChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="ExistsOnTarget"/> property changes.
        /// </summary>
        public virtual event EventHandler ExistsOnTargetChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="SynchronizationActions"/> property changes.
        /// </summary>
        public virtual event EventHandler SynchronizationActionsChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="SynchronizationResult"/> property changes.
        /// </summary>
        public virtual event EventHandler SynchronizationResultChanged;

        /// <summary>
        /// Gets the list of children of this <see cref="SyncItem"/>.
        /// </summary>
        public IList<SyncItem> Children { get; private set; }

        /// <summary>
        /// Gets the list of dependents of this <see cref="SyncItem"/>.
        /// </summary>
        public IList<SyncItem> Dependents { get; private set; }

        /// <summary>
        /// Gets the list of <see cref="SyncItem"/> that this <see cref="SyncItem"/> is dependent on.
        /// </summary>
        public IList<SyncItem> DependsOn { get; private set; }

        /// <summary>
        /// Gets and sets the error description for the modification.
        /// </summary>
        public string ErrorDescription
        {
            get
            {
                return this.errorDescription;
            }

            set
            {
                if (this.errorDescription == value)
                {
                    return;
                }

                // The value is stored before IsActive is cleared. The IsActive setter reads
                // HasError, which in turn reads this new value.
                this.errorDescription = value;

                // Any non-empty error deactivates the item. Clearing the error does not reactivate
                // it.
                if (!string.IsNullOrEmpty(this.errorDescription))
                {
                    this.IsActive = false;
                }

                this.RaiseErrorDescriptionChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SyncItem"/> has been executed.
        /// </summary>
        public bool Executed => this.synchronizationResult != null;

        /// <summary>
        /// Gets and sets whether the item already exists in the destination.
        /// </summary>
        public bool ExistsOnTarget
        {
            get
            {
                return this.existsOnTarget;
            }

            set
            {
                if (this.existsOnTarget != value)
                {
                    this.existsOnTarget = value;
                    this.RaiseExistsOnTargetChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SyncItem"/> has an error.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(this.ErrorDescription);

        /// <summary>
        /// Gets and sets whether this <see cref="SyncItem"/> is active or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }

            set
            {
                // An item with an error can never be activated. Deactivating it is always allowed.
                if (value && this.HasError)
                {
                    throw new InvalidOperationException("SyncItem has an error. Activating not possible.");
                }

                this.isActive = value;
                if (this.Parent != null)
                {
                    // Activation bubbles up so that every ancestor of an active item is active
                    // too. Deactivating does not propagate upward, because the OR keeps the
                    // parent's value.
                    this.Parent.IsActive |= this.isActive;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is a directory.
        /// </summary>
        public bool IsDirectory { get; set; }

        /// <summary>
        /// Gets the <see cref="Modification"/>s this <see cref="SyncItem"/> represents.
        /// </summary>
        public Modification Modification { get; protected set; }

        /// <summary>
        /// Gets or sets the <see cref="SyncItem"/>s parent.
        /// </summary>
        public SyncItem Parent { get; internal set; }

        /// <summary>
        /// Gets or sets the <see cref="ISyncAction"/> for this <see cref="SyncItem"/>.
        /// </summary>
        public IEnumerable<ISyncAction> SynchronizationActions
        {
            get
            {
                return this.synchronizationActions;
            }

            set
            {
                // Raises the event on every assignment, even when the same sequence is set again,
                // unlike the other properties.
                this.synchronizationActions = value;
                this.RaiseSynchronizationActionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SyncResult"/> for this <see cref="SyncItem"/>.
        /// </summary>
        public SyncResult SynchronizationResult
        {
            get
            {
                return this.synchronizationResult;
            }

            set
            {
                // Compared by reference, so assigning an equal but distinct result object still
                // raises the event.
                if (!ReferenceEquals(this.synchronizationResult, value))
                {
                    this.synchronizationResult = value;
                    this.RaiseSynchronizationResultChanged();
                }
            }
        }

        /// <summary>
        /// Gets and sets the checksum of the target file.
        /// </summary>
        public string TargetChecksum { get; protected set; }

        /// <summary>
        /// Gets and sets the path to the source.
        /// </summary>
        public string TargetPath { get; protected set; }

        /// <summary>
        /// Returns all <see cref="SyncItem"/>s in both directions (dependencies and dependents),
        /// recursively including this one.
        /// </summary>
        /// <returns>A list containg all <see cref="SyncItem"/>s in both directions (dependencies and dependents), recursivley including this one.</returns>
        public List<SyncItem> GetAllDependencies()
        {
            var dependencies = this.GetDependenciesOnRecursive().ToList();
            var dependents = this.GetDependentsRecursive();

            dependencies.AddRange(dependents);
            dependencies.Add(this);

            return dependencies;
        }

        /// <summary>
        /// Returns all dependencies of this <see cref="SyncItem"/>, recursively.
        /// </summary>
        /// <returns>A list containing all dependencies of this <see cref="SyncItem"/>, recursively.</returns>
        public IList<SyncItem> GetDependenciesOnRecursive()
        {
            var result = new List<SyncItem>();

            // Depth-first with no visited set, so shared dependencies appear once per path. A
            // cycle in DependsOn would recurse until the stack overflows.
            foreach (var dependencies in this.DependsOn)
            {
                result.Add(dependencies);
                result.AddRange(dependencies.GetDependenciesOnRecursive());
            }

            return result;
        }

        /// <summary>
        /// Returns all dependents of this <see cref="SyncItem"/>, recursively.
        /// </summary>
        /// <returns>A list containing all dependents of this <see cref="SyncItem"/>, recursively.</returns>
        public IList<SyncItem> GetDependentsRecursive()
        {
            var result = new List<SyncItem>();

            // Same traversal as for dependencies, with the same duplicate and cycle behaviour.
            foreach (var dependents in this.Dependents)
            {
                result.Add(dependents);
                result.AddRange(dependents.GetDependentsRecursive());
            }

            return result;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Format("IsActive: {0}, Modification: {1}", this.IsActive, this.Modification);
        }

        internal void AddDependsOn([NotNull] SyncItem dependsOn)
        {
            if (dependsOn == null)
            {
                throw new ArgumentNullException("dependsOn");
            }

            // Both sides are linked together so that the dependency graph can be walked in either
            // direction. Adding the same pair twice duplicates both entries.
            this.DependsOn.Add(dependsOn);
            dependsOn.Dependents.Add(this);
        }

        /// <summary>
        /// Raises the <see cref="ErrorDescriptionChanged"/> event.
        /// </summary>
        protected virtual void RaiseErrorDescriptionChanged()
        {
            // The handler is copied first, so a subscriber removed on another thread cannot null
            // the field between the check and the call.
            var handler = this.ErrorDescriptionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="ExistsOnTargetChanged"/> event.
        /// </summary>
        protected virtual void RaiseExistsOnTargetChanged()
        {
            var handler = this.ExistsOnTargetChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="SynchronizationActionsChanged"/> event.
        /// </summary>
        protected virtual void RaiseSynchronizationActionChanged()
        {
            var handler = this.SynchronizationActionsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="SynchronizationResultChanged"/> event.
        /// </summary>
        protected virtual void RaiseSynchronizationResultChanged()
        {
            var handler = this.SynchronizationResultChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
