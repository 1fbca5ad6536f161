/*
 * Global-capable declaration that also exposes a const flag and its constant modifier node.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlDeclarationWithModifiers : IKrlCanBeGlobal
    {
        bool Const {  get; }

        IKrlConstantModifier ConstantModifier { get; }
    }
}
