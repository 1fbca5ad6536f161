using System;

namespace LanviTix.Utils.Selections
{
    /// <summary>
    /// Provides methods to retrieve a selected object and to
    /// register for selection-changes events.
    /// </summary>
    public interface ISelectionProvider
    {
        #region Public Events

        /// <summary>
        /// The selection of SelectionProvider was changed.
        /// </summary>
        event EventHandler<EventArgs> SelectionChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        object SelectedObject { get; }

        #endregion Public Properties
    }
}
