/*
 * Manages the named file repositories under one root path. It creates, deletes, looks up and saves
 * them, and raises events when repositories are added or deleted. Refresh and RefreshAsync raise
 * start and completion events, and a callback can be registered to run on completion.
 * GetRepository accepts either a name or a path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryManager
    {
        event EventHandler RefreshStarted;
        event EventHandler RefreshCompleted;
        event EventHandler<RepositoryManagerChangedEventArgs> RepositoryAdded;
        event EventHandler<RepositoryManagerChangedEventArgs> RepositoryDeleted;
        string RootPath { get; }
        bool RootDirectoryAvailable { get; }
        bool IsRefreshing { get; }
        Task RefreshAsync();
        void Refresh();
        void RegisterRefreshCompletedCallback(Action callback);
        IRepositoryInitializer CreateRepository(string name);
        void DeleteRepository(string name);
        IEnumerable<IFileRepository> GetAllRepositories();
        IFileRepository GetRepository(string nameOrPath);
        bool RepositoryExists(string name);
        void SaveRepositories();
    }
}
