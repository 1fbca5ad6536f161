using Syritia.ObjectStore;

using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to rename a <see cref="IGeometricFrame"/>.
    /// </summary>
    public interface IRenameFrameCommand : ICommand
    {
        /// <summary>
        /// Renames the given <paramref name="reference"/> to the given <paramref name="name"/>
        /// regardless if it is an online instance.
        /// </summary>
        /// <param name="reference">The reference whose <see cref="IFrameTcpBaseReference.SourceName"/> should be changed.</param>
        /// <param name="name">The new source name.</param>
        void Execute(IFrameTcpBaseReference reference, string name);
    }
}
