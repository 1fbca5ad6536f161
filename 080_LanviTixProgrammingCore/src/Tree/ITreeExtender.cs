namespace LanviTix.ProgrammingCore.Tree
{
    using System.Collections.Generic;

    /// <summary>
    ///     Represents a tree extender.
    /// </summary>
    public interface ITreeExtender
    {
        /// <summary>
        /// Creates the tree extensions to use with the selected program given in the context.
        /// </summary>
        IEnumerable<ITreeExtension> CreateTreeExtensions(ITreeExtenderContext context);
    }
}
