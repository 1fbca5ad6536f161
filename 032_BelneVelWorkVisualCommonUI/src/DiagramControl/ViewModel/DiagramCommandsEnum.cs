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
        DefineRelation,

        /// <summary>
        /// The select tool: the same command as <see cref="Select"/>.
        /// </summary>
        SelectTool = Select,

        /// <summary>
        /// The define-relation tool: the same command as <see cref="DefineRelation"/>.
        /// </summary>
        DefineRelationTool = DefineRelation
    }
}
