namespace Syritia.Atom.Project.ObjectStore
{
	/// <summary>
	/// Extensions of the project schema; its callers name it only through a using alias.
	/// </summary>
	public static class SchemaExtensions
	{
	}
}
