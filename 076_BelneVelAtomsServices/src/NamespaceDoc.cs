/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace BelneVel.AtomsServices
{
	internal class NamespaceDoc
	{

		public NamespaceDoc()
		{
		}
	}
}
