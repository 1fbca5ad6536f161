/*
 * A plain memory value whose access rule is supplied by the caller rather than fixed by the class;
 * name, scope, declaration and initial value go to the MemoryValue base.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values
{
    internal class SystemMemoryValue : MemoryValue
    {
        public SystemMemoryValue(
            string name,
            IMemoryScope scope,
            IKrlDeclaration declaration,
            object currentValue,
            IAccessRule accessRule)
            : base(name, scope, declaration, currentValue)
        {
            // A null rule throws ArgumentNullException, so AccessRule is never null.
            this.AccessRule = accessRule ?? throw new ArgumentNullException("accessRule");
        }

        public override IAccessRule AccessRule { get; }
    }
}
