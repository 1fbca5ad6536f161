/*
 * Minimal view of a parameter group: its id, its position among groups, and its parameters ordered
 * by index.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    using System.Linq;

    public interface IGroupInfo
    {
        string Id { get; }

        uint Index { get; }

        IOrderedEnumerable<IParameterInfo> GetAllParametersSortedByIndex();
    }
}
