/*
 * Repository of settings descriptions that can also find one by its revision number.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.SafeDevContainer
{
    public interface ISafeDevContainerRepository : IRepository<IDevUserSettingsDescription>
    {
        IDevUserSettingsDescription GetByRevision(uint revision);
    }
}
