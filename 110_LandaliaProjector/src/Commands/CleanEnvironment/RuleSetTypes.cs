/*
 * Selects whether a clean-environment rule set applies to files, directories or all.
 */
namespace Landalia.Projector.Commands.CleanEnvironment
{
	internal enum RuleSetTypes
	{
		File,
		Directory,
		All,
	}
}
