/*
 * Loads and saves a single Modification object.
 */
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IModificationPersistence
    {
        Modification Load();
        void Save(Modification modification);
    }
}
