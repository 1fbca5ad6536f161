namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// One name/value pair of an assignment list. Its position is always read from the owner, so it
    /// has no index field to get out of step.
    /// </summary>
    public class Assignment : INotifyPropertyChanged
    {
        /// <summary>
        /// The owner
        /// </summary>
        private readonly AssignmentList owner;

        private string value;

        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public Assignment(AssignmentList owner)
        {
            // An owner is required because Index, moving and removing all go through it.
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            get
            {
                return this.value;
            }

            set
            {
                // Equal values return early, so no change event fires and the list does not
                // persist again.
                if (value == this.value)
                {
                    return;
                }

                this.value = value;

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (value == this.name)
                {
                    return;
                }

                this.name = value;

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index
        {
            get
            {
                // IndexOf is linear and returns -1 once the item has been removed from its owner.
                return this.owner.IndexOf(this);
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Determines whether this instance is last.
        /// </summary>
        /// <returns>True if this instance is last, false otherwise.</returns>
        public bool IsLast()
        {
            // For an empty owner Count - 1 is -1, which matches the -1 index of a detached item,
            // so such an item counts as last.
            return this.Index == this.owner.Count - 1;
        }

        /// <summary>
        /// Determines whether this instance is first.
        /// </summary>
        /// <returns>True if this instance is first, false otherwise.</returns>
        public bool IsFirst()
        {
            return this.Index == 0;
        }

        /// <summary>
        /// Moves the down.
        /// </summary>
        public void MoveDown()
        {
            if (this.IsLast())
            {
                return;
            }

            // Move raises a collection change, and the owning list persists the new order to the
            // statement.
            this.owner.Move(this.Index, this.Index + 1);
        }

        /// <summary>
        /// Moves the up.
        /// </summary>
        public void MoveUp()
        {
            if (this.IsFirst())
            {
                return;
            }

            this.owner.Move(this.Index, this.Index - 1);
        }

        /// <summary>
        /// Removes this instance.
        /// </summary>
        public void Remove()
        {
            this.owner.Remove(this);
        }
    }
}
