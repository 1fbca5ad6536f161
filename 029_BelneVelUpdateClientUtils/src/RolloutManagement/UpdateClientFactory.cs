using BelneVel.Update.Client;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///     This class should only be used in context of rollout management because the
    ///     implementation supports the <see cref="IRolloutTarget" /> class.
    /// </summary>
    public class UpdateClientFactory : IUpdateClientFactory
    {
        /// <inheritdoc />
        public IUpdateClient CreateUpdateClient(TargetConnectionInfo connectionInfo, RefreshMode mode)
        {
            // Each call builds a new REST client. Credentials are taken from the same connection
            // info as the address.
            return new RestUpdateService(
                connectionInfo.Address,
                new ConnectionInfoCredentialsProvider(connectionInfo),
                mode);
        }
    }
}
