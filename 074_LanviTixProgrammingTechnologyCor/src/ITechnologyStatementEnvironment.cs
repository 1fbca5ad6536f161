/*
 * Groups the ITechnologyManager and IInlineFormHandler exposed to technology statements through
 * TechnologyEnvironment.
 */
namespace LanviTix.Programming.TechnologyCore
{
	public interface ITechnologyStatementEnvironment
	{
		ITechnologyManager TechnologyManager { get; }

		IInlineFormHandler InlineFormHandler { get; }
	}
}
