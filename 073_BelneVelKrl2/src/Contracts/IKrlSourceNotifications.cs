namespace BelneVel.Krl2.Contracts
{
    /// <summary>Interface for notifying a source about events like adding or removing.</summary>
    public interface IKrlSourceNotifications
    {
        void OnActivated();
        
        void OnAdded();

        void OnDeactivated();

        void OnRemoved();
    }
}
