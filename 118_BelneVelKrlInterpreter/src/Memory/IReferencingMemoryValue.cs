namespace BelneVel.KrlInterpreter.Memory
{
	/// <summary>
	/// A memory value that refers to another memory value (e.g. an IN/OUT parameter).
	/// </summary>
	public interface IReferencingMemoryValue : IMemoryValue, IMemoryValuePointer
	{
	}
}
