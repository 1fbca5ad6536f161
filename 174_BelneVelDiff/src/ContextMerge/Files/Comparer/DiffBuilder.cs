/*
 * Closes DiffBuilderBase over string lines; FileMergeComparer.GetDifferences returns this type.
 */
namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    using JetBrains.Annotations;

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class DiffBuilder : DiffBuilderBase<string>
    {
    }
}
