/*
 * Extends the generic parameter repository with index-ordered views of parameters and groups,
 * lookup by index, decoded bitstreams keyed by kind, and header values for data length, product id
 * and revision.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    using System.Collections.Generic;
    using System.Linq;

    public interface IDevUsersettingsRepository : IRepository<IParameterInfo>
    {
        IOrderedEnumerable<IGroupInfo> GetAllGroupsSortedByIndex();

        IOrderedEnumerable<IParameterInfo> GetAllSortedByIndex();

        Dictionary<BitstreamType, IBitstreamInfo> GetBitstreamInfos();

        IParameterInfo GetByIndex(uint index);

        uint GetDataLength();

        uint GetProductId();

        uint GetRevision();
    }
}
