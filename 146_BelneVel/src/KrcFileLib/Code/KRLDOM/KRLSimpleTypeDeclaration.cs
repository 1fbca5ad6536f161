/*
 * An abstract type declaration that adds no members of its own.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public abstract class KRLSimpleTypeDeclaration : KRLTypeDeclaration
	{
	}
}
