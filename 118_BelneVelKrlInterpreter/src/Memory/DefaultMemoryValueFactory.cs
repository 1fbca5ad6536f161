/*
 * Creates memory values bound to one scope. The kind of value is chosen from the declaration's
 * Const flag or from an explicit read-only flag.
 */
using System;
using Contracts = BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class DefaultMemoryValueFactory : IMemoryValueFactory
    {
        private readonly IMemoryScope scope;

        public DefaultMemoryValueFactory(IMemoryScope scope)
        {
            this.scope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        public IMemoryValue CreateMemoryValue(string name, Contracts.IVariableDeclaration variableDeclaration)
        {
            // A constant needs its value at creation, so this overload refuses it.
            if (variableDeclaration != null && variableDeclaration.Const)
                throw new InvalidOperationException("Constant variables must be allocated with a value.");

            return new Values.MemoryValue(name, scope, variableDeclaration);
        }

        public IMemoryValue CreateMemoryValue(string name, Contracts.IVariableDeclaration variableDeclaration, object value)
        {
            // A null declaration counts as writable.
            var isReadOnly = variableDeclaration != null && variableDeclaration.Const;
            return CreateMemoryValue(name, variableDeclaration, value, isReadOnly);
        }

        public IMemoryValue CreateMemoryValue(string name, Contracts.IVariableDeclaration variableDeclaration, object value, bool isReadOnly)
        {
            // A read-only value becomes a computed value whose getter ignores the requester and
            // returns the value captured here on every read.
            if (isReadOnly)
            {
                return new Values.ComputedMemoryValue(name, scope, r => value, variableDeclaration);
            }

            return new Values.MemoryValue(name, scope, variableDeclaration, value);
        }
    }
}
