using System;
using System.Windows.Controls;

namespace BelneVel.Merge.Workflow
{
    /// <summary>
    /// Supplies the source side of a merge. CanProvideSource reports whether ProvideSource can be
    /// called now.
    /// </summary>
    public interface IMergeSourceProvider
    {
        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        string DisplayName { get; }

        /// <summary>
        /// Activates the provider of the source.
        /// </summary>
        void Activate();

        /// <summary>
        /// Gets the source item provided by this provivider.
        /// </summary>
        /// <returns>
        /// Object representing the source item.
        /// </returns>
        object ProvideSource();

        /// <summary>
        /// Determines whether this instance can provide source.
        /// </summary>
        /// <returns>True if instance can provide source.</returns>
        bool CanProvideSource();
    }
}
