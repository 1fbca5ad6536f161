namespace BelneVel.Editors.Krl.FindUsage
{
    /// <summary>
    /// Contains information about the usage reference in an expression. For example
    /// 'BASE_INDEX_1' in the expression 'BASE_SYS[BASE_INDEX_1]'.
    /// </summary>
    public interface IUsageHighlightingInfo
    {
        /// <summary>
        /// The starting index of the reference.
        /// </summary>
        int StartIndex { get; }

        /// <summary>
        /// The length of the reference.
        /// </summary>
        int UsageLength { get; }
    }
}
