namespace BelneVel.Merge
{
    /// <summary>
    ///    Contains information about changes of a type and how they should be shown in a UI.
    /// </summary>
    public class PreviewData
    {
        /// <summary>
        ///     Gets or sets the type of the change.
        /// </summary>
        /// 
        /// <value>
        ///     The type of the change.
        /// </value>
        public MergeChangeType ChangeType { get; set; }

        /// <summary>
        ///     Returns a user-friendly text for the number of changes.
        /// </summary>
        /// <param name="numberOfChanges">The number of changes.</param>
        public static string GetText(int numberOfChanges)
        {
            // Zero and negative counts both get the no-modifications text.
            if (numberOfChanges <= 0)
            {
                return Properties.Resources.PreviewNoModifications;
            }

            // The singular wording has its own resource, so only counts of two or more are
            // formatted.
            if (numberOfChanges == 1)
            {
                return Properties.Resources.PreviewOneModification;
            }

            // The resource is a format string that receives the count as {0}, formatted with the
            // current culture.
            return string.Format(Properties.Resources.PreviewMoreModifications, numberOfChanges);
        }

        /// <summary>
        ///     Gets or sets the text which should be shown for this preview type.
        /// </summary>
        /// 
        /// <value>
        ///     The text.
        /// </value>
        public string Text { get; set; }
    }
}
