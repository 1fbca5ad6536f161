/*
 * Composite KRL EXT declaration whose parameters are exposed as a mutable list.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlExt : IKrlComposedType, IKrlVariable
    {
        List< KrlExtParameter> Parameters { get; }
    }
}
