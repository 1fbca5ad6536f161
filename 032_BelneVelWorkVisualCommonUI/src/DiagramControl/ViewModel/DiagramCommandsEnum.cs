namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// enumeration with all diagram commands
    /// </summary>
    public enum DiagramCommandsEnum
    {
        /// <summary>
        /// command for selecting entities/models
        /// </summary>
        Select,

        /// <summary>
        /// command for dragging a new relation model
        /// </summary>
        DefineRelation
    }
}
