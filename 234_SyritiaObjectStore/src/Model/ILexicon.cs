/*
 * Lexicon root that adds no members to IRoot.
 */
namespace Syritia.ObjectStore.Model
{
	public interface ILexicon : IRoot
	{
	}
}
