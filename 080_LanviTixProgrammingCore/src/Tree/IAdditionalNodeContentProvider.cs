namespace LanviTix.ProgrammingCore.Tree
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    /// <summary>
    ///     Represent an object that can provide additional node content.
    /// </summary>
    public interface IAdditionalNodeContentProvider
    {
        /// <summary>
        ///     Gets the priority, 0 is the lowest possible value, NumericPriorities.MaxValue is the largest possible value.
        /// </summary>
        int Priority { get; }

        /// <summary>
        ///     Gets the additional content.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The content.</returns>
        IEnumerable<IAdditionalNodeDescription> GetAdditionalDescriptions(INamed node);

        /// <summary>
        ///     Gets the additional content.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The content.</returns>
        IEnumerable<IAdditionalNodeContent> GetAdditionalContents(INamed node);
    }
}
