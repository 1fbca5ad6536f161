/*
 * Kinds of additional item: Robot (0), Pedestal or TenderCarriage.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
	public enum Kl4000AdditionalItemType
	{
		Robot,
		Pedestal,
		TenderCarriage
	}
}
