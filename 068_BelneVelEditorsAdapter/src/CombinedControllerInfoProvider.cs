/*
 * Answers controller-info requests by asking a DataSourceSwitch to pick the object-store or
 * file-system provider for the given path, then forwarding the call to that provider.
 */
namespace BelneVel.EditorsAdapter
{
    using BelneVel.EditorsAdapter.Common;
    using BelneVel.EditorsAdapter.Common.Documents;
    using BelneVel.WorkOnline.Contracts;

    class CombinedControllerInfoProvider : IControllerInfoProvider
    {
        private readonly DataSourceSwitch<IControllerInfoProvider> providerSwitch;

        public CombinedControllerInfoProvider(
            IControllerInfoProvider objectStoreVariant,
            IControllerInfoProvider fileSystemVariant)
        {
            providerSwitch = new DataSourceSwitch<IControllerInfoProvider>(objectStoreVariant, fileSystemVariant);
        }

        public IControllerInfo GetControllerInfo( string path )
        {
            // If the switch returns no handler, the result is null instead of an exception.
            return providerSwitch.GetHandler(path)?.GetControllerInfo(path);
        }
    }
}
