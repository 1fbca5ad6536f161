namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    /// <summary>
    /// The merge data extensions.
    /// </summary>
    internal static class MergeDataExtensions
    {
        #region Methods                         

        /// <summary>
        /// Target index is preferred. It returns 0 when both sides are missing, and element
        /// HasError treats that as an error.
        /// </summary>
        public static int GetIndex(this ToolBaseMergeNode node)
        {
            return node.Target?.Index ?? node.Source?.Index ?? 0;
        }

        /// <summary>
        /// The is null.
        /// </summary>
        /// <param name="mergeData">
        /// The merge data.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsNull(this ToolBaseMergeElement mergeData)
        {
            // An EmptyMergeElement placeholder counts as absent, just like null.
            return mergeData == null || mergeData is EmptyMergeElement;
        }

        #endregion
    }
}
