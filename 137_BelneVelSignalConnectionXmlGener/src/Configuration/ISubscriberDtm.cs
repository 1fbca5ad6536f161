/*
 * Read-only view of a subscriber DTM's class id and fieldbus name.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public interface ISubscriberDtm
    {
        string ClassId { get; }

        string FieldBus { get; }
    }
}
