using System;

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// Encapsulates event args for the <see cref="IManagedProgramManager.ActiveManagedProgramChanged"/> event.
    /// </summary>
    public class ActiveManagedProgramChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveManagedProgramChangedEventArgs"/> class.
        /// </summary>
        /// <param name="activeProgram">
        /// The <see cref="IManagedProgram"/>.
        /// </param>
        public ActiveManagedProgramChangedEventArgs(IManagedProgram activeProgram)
        {
            // The active program is stored as given; it may be null, for example when no program
            // is active.
            ActiveProgram = activeProgram;
        }

        /// <summary>
        /// Gets the <see cref="IManagedProgram"/>.
        /// </summary>
        public IManagedProgram ActiveProgram { get; }

        /// <inheritdoc/>
        public override string ToString() => $"ActiveProgram: {ActiveProgram}";
    }
}
