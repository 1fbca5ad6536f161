/*
 * Declares an asynchronous contract for copying one file from a source path to a destination path.
 * Callers can pass an optional integer progress sink and a cancellation token, and get the outcome
 * wrapped in an OperationExecutionResult of CopyResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.CoreUtil.IO
{
    public interface IFileCopier
    {
        [ItemNotNull]
        Task<OperationExecutionResult<CopyResult>> CopyFileAsync([NotNull] string sourceFilePath, [NotNull] string destinationFilePath, [CanBeNull] IProgress<int> progress,
            CancellationToken cancellationToken);

        /// <summary>
        /// Same as the other overload, except the caller chooses the chunk size; the other overload
        /// leaves that choice to the implementation.
        /// </summary>
        [ItemNotNull]
        Task<OperationExecutionResult<CopyResult>> CopyFileAsync([NotNull] string sourceFilePath, [NotNull] string destinationFilePath, int chunkSize, [CanBeNull] IProgress<int> progress,
            CancellationToken cancellationToken);
    }
}
