/*
 * Read-only view of one variable from a KRL model: where it was parsed from (module, line,
 * column), its type and array indices, and flags classifying its scope and kind.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface IKrlModelVariable
    {
        string Comment { get; }

        bool IsConfigVariable { get; }

        bool IsGlobal { get; }

        bool IsSystemVariable { get; }

        string ModuleName { get; }

        string ModulePath { get; }

        string Name { get; }

        int ParsedFromLine { get; }

        int ParsedFromColumn { get; }
        
        IList<int> ArrayIndices { get; }

        bool IsArray { get; }

        bool IsEnum { get; }

        string TypeName { get; }
    }
}
