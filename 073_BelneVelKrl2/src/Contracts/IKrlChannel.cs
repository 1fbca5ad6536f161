/*
 * Channel declaration contract. For each referenced item (the channel, the interface and the
 * variable) it exposes both the node and the plain name string.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlChannel : IKrlDeclaration, ICommentedItem
    {
        IKrlIdentifier ChannelIdentifier { get; }

        string ChannelName { get; }

        IKrlIdentifierReference InterfaceIdentifier { get; }

        string InterfaceName { get; }

        IKrlIdentifierReference VariableIdentifier { get; }

        string VariableName { get; }
    }
}
