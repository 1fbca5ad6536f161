/*
 * Typed KRL scalar variable with a read-only DefaultValue. T must be IConvertible, and it inherits
 * the untyped IKrlBaseType accessors.
 */
using System;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlBaseTypeVariable<T> : IKrlBaseType
        where T : System.IConvertible
    {
        T Value { get; set; }
        T DefaultValue { get; }
        string Name { get; }
        string TypeName { get; set; }
        void Reset();
        bool IsTypeOf(KrlVariableBaseClass otherVariable);
    }
}
