/*
 * Loads and saves the list of repository names.
 */
using System.Collections.Generic;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryPersistence
    {
        IEnumerable<string> Load();
        void Save(IEnumerable<string> repositoryNames);
    }
}
