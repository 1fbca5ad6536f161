/*
 * Parameter node with an identifier, a modifier identifier and a settable In flag; the flag is
 * bool?, so it can also be left unset.
 */
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlParameterDefinition : IKrlNode, IDataTypedItem
    {
        IKrlIdentifier Id { get; }
        
        bool? In { get; set; }

        IKrlIdentifier Modifier { get; }
    }
}
