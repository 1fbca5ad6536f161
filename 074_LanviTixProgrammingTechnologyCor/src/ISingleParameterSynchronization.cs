/*
 * Declares one synchronization step run with a given IInlineFormVariablesHandler.
 */
namespace LanviTix.Programming.TechnologyCore
{
	public interface ISingleParameterSynchronization
	{
		void Execute(IInlineFormVariablesHandler variablesHandler);
	}
}
