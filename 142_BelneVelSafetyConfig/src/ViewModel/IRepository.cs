/*
 * Generic read access: one value by string id, or all values.
 */
using System.Collections.Generic;


namespace BelneVel.SafetyConfig.ViewModel
{
    public interface IRepository<TValue>
    {
        TValue Get(string id);
        IList<TValue> GetAll();
    }
}
