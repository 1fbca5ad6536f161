namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// define alignment of description text
    /// </summary>
    public enum DescriptionAlignmentEnum
    {
        /// <summary>
        /// description will be rendered at top
        /// </summary>
        Top,

        /// <summary>
        /// description will be rendered at bottom
        /// </summary>
        Bottom,

        /// <summary>
        /// description will be rendered at the left
        /// </summary>
        Left,

        /// <summary>
        /// description will be rendered at the upper right
        /// </summary>
        RightUpper
    }
}
