using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// Possible entity states.
    /// </summary>
    public enum EntityStates
    {
        /// <summary>
        /// No state in particular.
        /// </summary>
        [Description("Nothing")]
        Nothing = 0,

        /// <summary>
        /// Entity is highlighted.
        /// </summary>
        [Description("Highlighted")]
        Highlighted,

        /// <summary>
        /// Entity is selected by user.
        /// </summary>
        [Description("Selected")]
        Selected,

        /// <summary>
        /// Entity is selected by system.
        /// </summary>
        [Description("Preselected")]
        Preselected,

        /// <summary>
        /// Entity is at drag destination.
        /// </summary>
        [Description("Dragged")]
        Dragged,

        /// <summary>
        /// Entity is at drag origin.
        /// </summary>
        [Description("Dragging")]
        Dragging,

        /// <summary>
        /// Entity is fixed.
        /// </summary>
        [Description("Fixed")]
        Fixed
    }
}
