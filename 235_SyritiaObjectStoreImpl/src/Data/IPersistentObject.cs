namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// An object written to and read from a solution file; <see cref="TypeInfo"/> is the type name stored for it.
	/// </summary>
	public interface IPersistentObject
	{
		string TypeInfo { get; }

		int Index { get; }
	}
}
