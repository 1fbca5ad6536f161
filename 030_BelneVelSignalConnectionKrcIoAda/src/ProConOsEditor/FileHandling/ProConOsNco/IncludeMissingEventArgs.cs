namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOsNco
{
    using System;

    /// <summary>
    /// A schema that another schema includes and that the schema set provider could not find.
    /// </summary>
    public class IncludeMissingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the arguments with the name of the missing schema.
        /// </summary>
        public IncludeMissingEventArgs(string missingSchema)
        {
            this.MissingSchema = missingSchema;
        }

        /// <summary>
        /// Gets the name of the missing schema.
        /// </summary>
        public string MissingSchema { get; private set; }
    }
}
