/*
 * Exports one shared ICredentialProvider. It uses the component framework's provider when one is
 * registered, and otherwise a network credentials provider built on a default provider. Every
 * member forwards to that inner provider unchanged.
 */
using System.ComponentModel.Composition;
using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.BrisaLio.CredentialsProvider;
using BelneVel.OnlineServicesFacade;
using Syritia.Components;

namespace LanviTix.Programming.Online.Connection
{
    /// <summary>
    /// Service for providing credentials for network connection with external controller.
    /// </summary>
    [Export(typeof(ICredentialProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CredentialProvider : ICredentialProvider
    {
        private readonly ICredentialProvider credentialProvider;

        [ImportingConstructor]
        public CredentialProvider([Import(AllowDefault = true)]ISyritiaComponentFramework componentFramework)
        {
            // AllowDefault lets MEF pass null when no framework is exported, and the fallback
            // provider is used then. It is also used when the framework has no matching service.
            credentialProvider = componentFramework?.GetService(typeof(ICredentialProvider)) as ICredentialProvider
                                 ?? new NetworkCredentialsProvider(new DefaultCredentialProvider());

        }

        public void ConfirmCredentials(DeviceInfo target)
        {
            credentialProvider.ConfirmCredentials(target);
        }

        public object GetCredentials(DeviceInfo target)
        {
            return credentialProvider.GetCredentials(target);
        }

        public void SetCredentials(DeviceInfo target, object credentials)
        {
            credentialProvider.SetCredentials(target, credentials);
        }

        public void RejectCredentials(DeviceInfo target)
        {
            credentialProvider.RejectCredentials(target);
        }

        public bool TryGetCredentials(DeviceInfo target, out object credentials)
        {
            // Sets credentials to null before the call, so callers get null and false when no
            // inner provider exists.
            credentials = null;
            return credentialProvider != null && credentialProvider.TryGetCredentials(target, out credentials);
        }

        public MessageCredentialType CredentialType => credentialProvider.CredentialType;
    }
}
