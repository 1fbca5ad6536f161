namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    ///     Defines a tool tip provider, responsible for providing tool tips in the code editor window.
    /// </summary>
    public interface IToolTipProvider
    {
        /// <summary>
        ///     Determines whether tool tip data is available for the requested location.
        /// </summary>
        bool HasToolTip(ToolTipInfo info);

        /// <summary>
        ///     Gets the tool tip.
        /// </summary>
        /// <param name="info">The tool tip info.</param>
        ToolTipData GetToolTip(ToolTipInfo info);

        /// <summary>
        ///     Method should be called if tool tip is closed.
        /// </summary>
        /// <param name="data">Returned from the method <see cref="GetToolTip" />.</param>
        void ToolTipClosed(ToolTipData data);
    }
}
