/*
 * Describes a named type from a declaration in a scope, and hands out a prototype object and a
 * default value.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface ITypeDescriptor
	{
		IMemoryScope MemoryScope { get; }

		IKrlDeclaration TypeDeclaration { get; }

		string TypeName { get; }

		object GetProtoType();

		object GetDefaultValue();
	}
}
