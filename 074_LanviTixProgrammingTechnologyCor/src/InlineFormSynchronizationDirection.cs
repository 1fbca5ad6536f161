/*
 * Chooses the direction of a synchronization: IlfToStatement or StatementToIlf.
 */
namespace LanviTix.Programming.TechnologyCore
{
	public enum InlineFormSynchronizationDirection
	{
		IlfToStatement,
		StatementToIlf
	}
}
