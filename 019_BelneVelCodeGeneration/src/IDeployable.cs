/*
 * Marks a type that exposes a non-null deployable item as its target output.
 */
using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
    public interface IDeployable
    {
        DeployableItem TargetOutput { [NotNull]get; }
    }
}
