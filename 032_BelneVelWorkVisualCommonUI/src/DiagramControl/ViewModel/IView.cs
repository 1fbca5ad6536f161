namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// interface for all views in the mvvm-pattern of the DiagramControl
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// the viewmodel of this view
        /// </summary>
        IViewModel Model { get; set; }
    }
}
