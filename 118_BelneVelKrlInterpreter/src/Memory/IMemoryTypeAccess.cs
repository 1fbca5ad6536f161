/*
 * Type lookup by name in Contains, Get and Try forms, returning an ITypeDescriptor.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryTypeAccess
	{
		bool ContainsType(string name);

		ITypeDescriptor GetType(string name);

		bool TryGetType(string name, out ITypeDescriptor typeDescriptor);
	}
}
