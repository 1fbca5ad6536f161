namespace BelneVel.Contracts.Spoc
{
    using System;

    /// <summary>
    /// Represents some event data related to a Simple Pro Cell (SPoC) state change.
    /// </summary>
    public class SpocStateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpocStateEventArgs"/> class.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="user">The user.</param>
        /// <param name="machine">The machine.</param>
        public SpocStateEventArgs(SpocState state, string user, string machine)
        {
            // No null checks here: user and machine are stored as given. The other constructors
            // use empty strings instead.
            this.State = state;
            this.User = user;
            this.Machine = machine;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpocStateEventArgs"/> class.
        /// </summary>
        public SpocStateEventArgs()
        {
            // Defaults to SpocState.None with an empty user and machine, so ToString and handlers
            // get no null strings from this constructor.
            this.State = SpocState.None;
            this.User = string.Empty;
            this.Machine = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpocStateEventArgs"/> class.
        /// </summary>
        /// <param name="state">The state.</param>
        public SpocStateEventArgs(SpocState state)
        {
            this.State = state;
            this.User = string.Empty;
            this.Machine = string.Empty;
        }

        /// <summary>
        /// Gets or sets the machine.
        /// </summary>
        public string Machine { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public SpocState State { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Formats with the current culture. A null User or Machine prints as empty.
            return string.Format("State: {0}, User: {1}, Machine: {2}", this.State, this.User, this.Machine);
        }
    }
}
