/*
 * Matches the (sender, args) event handler shape for DataChangedEventArgs events.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IReloadOnDataChanged
    {
        void OnDataChanged(object sender, DataChangedEventArgs eventArgs);
    }
}
