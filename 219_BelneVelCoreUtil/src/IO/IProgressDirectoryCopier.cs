/*
 * Declares an asynchronous contract for copying a directory into a target directory. Unlike the
 * file copier, a progress sink is required here. Both overloads return an OperationExecutionResult
 * of CopyResult, and one of them also takes a chunk size.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.CoreUtil.IO
{
    public interface IProgressDirectoryCopier
    {
        [ItemNotNull]
        Task<OperationExecutionResult<CopyResult>> Copy([NotNull] string sourceDirectory, [NotNull] string targetDirectory, [NotNull] IProgress<int> copyProgress, CancellationToken cancellationToken);

        [ItemNotNull]
        Task<OperationExecutionResult<CopyResult>> Copy([NotNull] string sourceDirectory, [NotNull] string targetDirectory, [NotNull] IProgress<int> copyProgress, int chunkSize, CancellationToken cancellationToken);
    }
}
