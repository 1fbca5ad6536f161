/*
 * Chooses whether a sync takes its value from the Krl variable or from the Ilf parameter.
 */
namespace LanviTix.Programming.TechnologyCore
{
	public enum InlineFormVariableSyncBehavior
	{
		UseValueFromKrlVariable,
		UseValueFromIlfParameter
	}
}
