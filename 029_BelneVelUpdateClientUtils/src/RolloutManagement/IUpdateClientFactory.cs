/*
 * Builds an update client for a target's connection info in a given refresh mode.
 */
using BelneVel.Update.Client;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IUpdateClientFactory
    {
        IUpdateClient CreateUpdateClient(TargetConnectionInfo connectionInfo, RefreshMode mode);
    }
}
