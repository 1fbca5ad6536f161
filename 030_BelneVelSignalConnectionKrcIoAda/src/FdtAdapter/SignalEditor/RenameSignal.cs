namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    using System.Collections.Generic;

    using BelneVel.SignalConnection.Common.KrcSpecific;

    /// <summary>
    /// Represents a signal name item.
    /// </summary>
    public class RenameSignal
    {
        /// <summary>
        /// The new name of the signal.
        /// </summary>
        private string newName;

        /// <summary>
        /// The all signals for a process channel.
        /// </summary>
        private readonly IList<IFdtSignal> allSignals;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The original signal.</param>
        /// <param name="allSignals">The all signals.</param>
        public RenameSignal(IFdtSignal originalSignal, IList<IFdtSignal> allSignals)
        {
            this.allSignals = allSignals;
            this.OriginalSignal = originalSignal;

            // prepopulate the new name
            this.NewName = originalSignal.Name;
        }

        /// <summary>
        /// Gets the original signal.
        /// </summary>
        /// <value>
        /// The original signal.
        /// </value>
        public IFdtSignal OriginalSignal { get; private set; }

        /// <summary>
        /// Gets the new name of the signal.
        /// </summary>
        /// <value>
        /// The new name of the signal.
        /// </value>
        public string NewName
        {
            get
            {
                return this.newName;
            }

            set
            {
                // Throws if value is null. The name is trimmed before comparing and storing, so "A
                // " and "A" count as the same.
                string val = value.Trim();
                if (this.newName != val)
                {
                    this.newName = val;
                    // Validation runs only when the trimmed name changes; changes to allSignals
                    // alone do not update IsValid.
                    this.IsValid = this.Validate();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is valid, otherwise <c>false</c>.
        /// </value>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Validate this object.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        private bool Validate()
        {
            // the signal must have a name
            if (string.IsNullOrEmpty(this.newName))
            {
                return false;
            }

            // the name must not be used by any other signal
            foreach (IFdtSignal signal in this.allSignals)
            {
                // Signals are compared by reference, which excludes the signal being renamed. The
                // name match is exact and case-sensitive.
                if ((signal != this.OriginalSignal) && (signal.Name == this.newName))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
