/*
 * Describes a KRL enum type for a memory scope. It offers no prototype, and its default value is
 * the enum's first item.
 */
using System;
using System.Linq;
using Contracts = BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class EnumTypeDescriptor : ITypeDescriptor
    {
        private readonly Contracts.IKrlEnumDeclaration enumDeclaration;

        public EnumTypeDescriptor(IMemoryScope memoryScope, Contracts.IKrlEnumDeclaration declaration)
        {
            enumDeclaration = declaration ?? throw new ArgumentNullException(nameof(declaration));
            MemoryScope = memoryScope ?? throw new ArgumentNullException(nameof(memoryScope));
        }

        public Contracts.IKrlDeclaration TypeDeclaration => enumDeclaration;

        public string TypeName => enumDeclaration.Name;

        /// <summary>
        /// A null prototype still counts as success in DefaultValueProvider.
        /// </summary>
        public object GetProtoType()
        {
            return null;
        }

        public object GetDefaultValue()
        {
            // An enum with no items defaults to the literal name [INVALID] instead of failing.
            return new EnumValue(enumDeclaration.Items.FirstOrDefault()?.Name ?? "[INVALID]");
        }

        public IMemoryScope MemoryScope { get; }
    }
}
