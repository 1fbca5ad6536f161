/*
 * Produces prototype values for variables from the types a scope knows, and arrays for indexed
 * identifiers. ProtoTypesOnly is one shared instance, and subclasses can override both lookups.
 */
using System;
using System.Linq;
using BelneVel.KrlInterpreter.Memory.Values;
using Contracts = BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Memory
{
    public class DefaultValueProvider : IDefaultValueProvider
    {
        public static IDefaultValueProvider ProtoTypesOnly { get; } = new DefaultValueProvider();

        public virtual bool TryGetDefaultValue(IMemoryScope scope, Contracts.IVariableDeclaration variableDeclaration, Contracts.IKrlIdentifier identifier, out object value)
        {
            // Any identifier with indices is treated as an array and always reports success.
            if (identifier.Indices.Count > 0)
            {
                return TryGetArray(scope, variableDeclaration, identifier, out value);
            }

            var dataType = variableDeclaration.GetDataType(identifier);
            if (scope.TryGetType(dataType.GetName(), out var result))
            {
                // Success is reported even when the prototype is null, as it is for enum types.
                value = result.GetProtoType();
                return true;
            }

            value = null;
            return false;
        }

        protected virtual bool TryGetArray(IMemoryScope scope, Contracts.IVariableDeclaration variableDeclaration, Contracts.IKrlIdentifier identifier, out object value)
        {
            // Arrays whose element type is a structure pass that type's prototype to the new
            // array. Other arrays are built from the declaration and the indices alone.
            if (variableDeclaration.GetDataType(identifier) is ArrayOf arrayOf
                && arrayOf.ElementType.IsStruc())
            {
                var typeDescriptor = scope.GetType(arrayOf.ElementType.GetName());
                value = new KrlArray(variableDeclaration, typeDescriptor.GetProtoType(), identifier.Indices.ToArray());
            }
            else
            {
                value = new KrlArray(variableDeclaration, identifier.Indices.ToArray());
            }

            return true;
        }
    }
}
