namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Specialized view model type of a merge status
    /// </summary>
    public class MergeStatus : MergeNotification
    {
        /// <summary>
        ///     Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// 
        /// <value>
        ///     <see langword="true" /> if this instance is enabled or locks; otherwise, <see langword="false" />.
        /// </value>
        public bool IsEnabled { get; set; }
    }
}
