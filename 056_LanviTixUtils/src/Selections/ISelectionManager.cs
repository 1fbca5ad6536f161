namespace LanviTix.Utils.Selections
{
    /// <summary>
    /// Interface for selection managers, which store and provide
    /// a selected object.
    /// </summary>
    public interface ISelectionManager : ISelectionProvider
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        object SelectedObject { get; set; }

        #endregion Public Properties
    }
}
