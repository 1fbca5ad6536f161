namespace BelneVel.Merge.UI
{
    /// <summary>
    /// Supplies the view model for a view.
    /// </summary>
    public interface IViewModelProvider
    {
        /// <summary>
        /// Returns view model.
        /// </summary>
        /// <returns>View model data.</returns>
        object GetViewModel();
    }
}
