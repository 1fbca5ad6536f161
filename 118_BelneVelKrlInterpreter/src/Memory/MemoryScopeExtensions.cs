namespace BelneVel.KrlInterpreter.Memory
{
	/// <summary>
	/// Allocation forms of <see cref="IMemoryScope"/> that callers use besides its own.
	/// </summary>
	public static class MemoryScopeExtensions
	{
		/// <summary>
		/// Allocates a variable without declaration, holding <paramref name="initialValue"/>.
		/// </summary>
		public static IMemoryValue Allocate(this IMemoryScope scope, string name, object initialValue)
		{
			return scope.Allocate(name, null, initialValue);
		}
	}
}
