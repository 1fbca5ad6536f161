/*
 * Adds and removes commands on softkey bars addressed by bar id and slot index, enables or
 * disables single keys, and requests a bar update.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface ISoftKeyBarManager
    {
        void RegisterCommand(string softKeyBarId, int index, ISoftKeyCommand command);
        void UnregisterCommand(string softKeyBarId, int index, ISoftKeyCommand command);
        void UpdateSoftkeyBar(string softKeyBarId);
        void SetSoftKeyEnabled(string softKeyBarId, int index, bool enabled);
    }
}
