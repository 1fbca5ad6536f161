/*
 * Tracks Modification records for repository items below a root directory modification. The mode
 * separates the initializing phase from normal running.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public enum ModificationTreeMode
    {
        Initializing,
        Running
    }

    public interface IModificationTree
    {
        ModificationTreeMode Mode { get; set; }
        DirectoryModification RootModification { get; }
        void DeleteHistory(Modification modification);
        Modification FindModification(string path);

        [NotNull]
        Modification GetModification(IRepositoryItem item);

        /// <summary>
        /// Unlike the one-argument overload, which is annotated never to return null, this overload
        /// may return null.
        /// </summary>
        [CanBeNull]
        Modification GetModification(IRepositoryItem item, bool throwException);

        bool HasModification(IRepositoryItem item);
        void Initialize();
        void Initialize(bool initializeNew, bool mergeOfflineChanges);
        void Remove(Modification modification);
    }
}
