/*
 * Creates the work-online services. Five of them, the connection manager, modification
 * persistence, modification tree, debug states and sync manager, are bound to a file repository;
 * the other seven take no arguments.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Debugging;
using BelneVel.WorkOnline.View;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IWorkOnlineFactory
    {
        IConnectionManager CreateConnectionManager(IFileRepository repository);
        IMessageBox CreateMessageBox();
        IModificationPersistence CreateModificationPersistor(IFileRepository repository);
        IModificationTree CreateModificationTree(IFileRepository repository);
        IDebugStates CreateDebugInfos(IFileRepository repository);
        IList<IRepositoryFilter> CreateRepositoryFilters();
        IRepositoryManager CreateRepositoryManager();
        IWorkOnlineIconManager CreateIconManager();
        IRepositoryPersistence CreateRepositoryPersistence();
        RepositoryTreeView CreateRepositoryTree();
        ISyncManager CreateSyncManager(IFileRepository repository);
        IConnetionTargetFactory CreateTargetFactory();
    }
}
