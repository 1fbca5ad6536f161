namespace BelneVel.Controls.Brand
{
    /// <summary>
    /// Are provided animations to be reused in other applications.
    /// </summary>
    public enum OrangeStyle
    {
        /// <summary>
        /// Inactive animation.
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// Set active animation.
        /// </summary>
        Active,

        /// <summary>
        /// Set intermediate progress 1 animation.
        /// </summary>
        IntermediateProgress1,

        /// <summary>
        /// Set intermediate progress 2 animation.
        /// </summary>
        IntermediateProgress2,

        /// <summary>
        /// Set intermediate progress 3 animation.
        /// </summary>
        IntermediateProgress3,

        /// <summary>
        /// Set progress animation.
        /// </summary>
        Progress,
    }
}
