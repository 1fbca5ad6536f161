/*
 * Generic contract for looking up values by string id, listing them all, and saving one or many.
 */
namespace BelneVel.SafetyConfig.Repositories
{
    using System.Collections.Generic;

    public interface IRepository<TValue>
    {
        TValue Get(string id);

        IList<TValue> GetAll();

        void Save(TValue value);

        void SaveAll(IList<TValue> values);
    }
}
