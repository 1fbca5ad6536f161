namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// Datacontext of dynamic items have to implement this interface.
    /// This interface provides a method to inform the dynamic items about relevant changes.
    /// </summary>
    public interface IDynamicItemHandler
    {
        /// <summary>
        /// Method for informing the dynamic item about query changes.
        /// </summary>
        /// <param name="query">Current query</param>
        void NotifiyQueryChanges(string query);
    }
}
