/*
 * Global-capable signal declaration with start and end IO nodes, analog and main-run flags, an
 * array name, a constant value, a signal type, and start and stop indices that may have no value.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSignalDeclaration : IIdentifierDeclaration, IKrlCanBeGlobal
    {
        IKrlIo EndIo { get; }
        
        bool IsAnalog { get; }

        bool IsMainRunRelated { get; }
        
        IKrlIo StartIo { get; }

        string GetArrayName();

        bool GetConstantValue();

        SignalType GetSignalType();

        int? GetStartIndex();

        int? GetStopIndex();
    }
}
