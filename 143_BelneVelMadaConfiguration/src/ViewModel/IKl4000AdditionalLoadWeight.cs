/*
 * Internal view of an item that exposes its load weight as a DirtyFloatValue.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
	internal interface IKl4000AdditionalLoadWeight
	{
		DirtyFloatValue LoadWeight { get; }
	}
}
