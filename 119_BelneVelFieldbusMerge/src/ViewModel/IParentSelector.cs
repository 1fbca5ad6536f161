namespace BelneVel.FieldbusMerge.ViewModel
{
    /// <summary>
    ///     Provides a definition for a method to manage parent selection state
    /// </summary>
    internal interface IParentSelector
    {
        /// <summary>
        ///     Updates the parent selection.
        /// </summary>
        void UpdateParentSelection();
    }
}
