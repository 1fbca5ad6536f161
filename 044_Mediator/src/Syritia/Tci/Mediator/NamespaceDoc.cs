/*
 * Empty class in the Mediator namespace; its private constructor blocks outside instantiation.
 */
namespace Syritia.Tci.Mediator
{
	class NamespaceDoc 
	{
		private NamespaceDoc()
		{
		}
	}
}
