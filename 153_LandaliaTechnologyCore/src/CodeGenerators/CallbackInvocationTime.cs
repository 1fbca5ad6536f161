/*
 * Two values for a scope's opening or closing; ScopeOpened is the zero default.
 */
namespace Landalia.TechnologyCore.CodeGenerators
{
	public enum CallbackInvocationTime
	{
		ScopeOpened,
		ScopeClosed
	}
}
