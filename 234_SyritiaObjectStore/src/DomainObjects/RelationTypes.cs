/*
 * String values for relation kinds; Reference holds "Association", not "Reference".
 */
namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>Values of <see cref="IDomainObjectList.Relation"/>.</summary>
	public static class RelationTypes
	{
		public const string Composition = "Composition";

		public const string Reference = "Association";
	}
}
