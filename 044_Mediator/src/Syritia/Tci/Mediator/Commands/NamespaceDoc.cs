/*
 * Empty class in the Commands namespace; its private constructor blocks outside instantiation.
 */
using System.Runtime.CompilerServices;

namespace Syritia.Tci.Mediator.Commands
{
	class NamespaceDoc 
	{
		private NamespaceDoc()
		{
		}
	}
}
