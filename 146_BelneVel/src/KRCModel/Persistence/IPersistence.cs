/*
 * Declares serialization of an object and deserialization by type, each with a sender.
 */
namespace BelneVel.KRCModel.Persistence
{
    public interface IPersistence
    {
        object Deserialize(object sender, System.Type DataType);
        void Serialize(object sender, object o);
    }
}
