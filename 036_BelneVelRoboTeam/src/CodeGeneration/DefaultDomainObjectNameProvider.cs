/*
 * Names any domain object by its display name, made KRL-compatible through NameHelper. The
 * constructor flag decides whether the name is upper-cased first, and extra parameters are
 * ignored.
 */
using BelneVel.Atoms;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class DefaultDomainObjectNameProvider : INameProvider<INamedDomainObject>, IDomainObjectNameProvider
    {
        private readonly bool lower83;

        public DefaultDomainObjectNameProvider(bool lower83)
        {
            this.lower83 = lower83;
        }

        public string GetName(INamedDomainObject domainObject, params object[] parameters)
        {
            return NameHelper.GetKrlCompatibleDisplayName(lower83, domainObject.DisplayName);
        }
    }
}
