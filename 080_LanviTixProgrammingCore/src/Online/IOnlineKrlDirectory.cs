/*
 * A disposable KRL directory that reports created and deleted directories and changed, created and
 * deleted files. It can also be refreshed asynchronously with a cancellation token.
 */
using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore.Simulation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.ProgrammingCore.Online
{
    public interface IOnlineKrlDirectory : IKrlDirectory, IDisposable
    {
        event EventHandler<KrlDirectoryEventArgs> DirectoryCreated;
        event EventHandler<KrlDirectoryEventArgs> DirectoryDeleted;
        event EventHandler<KrlFileEventArgs> FileChanged;
        event EventHandler<KrlFileEventArgs> FileCreated;
        event EventHandler<KrlFileEventArgs> FileDeleted;
        Task RefreshAsync(CancellationToken cancellationToken);
    }
}
