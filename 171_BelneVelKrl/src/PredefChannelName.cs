/*
 * Identifiable element whose Id is handed to the base constructor.
 */
namespace BelneVel.Krl
{
    public class PredefChannelName : IdentifiableImpl
    {
        public PredefChannelName(Id id)
            : base(id)
        {
        }
    }
}
