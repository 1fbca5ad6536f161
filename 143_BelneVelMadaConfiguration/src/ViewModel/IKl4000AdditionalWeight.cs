/*
 * Internal view of an item that exposes its weight as a DirtyFloatValue.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
	internal interface IKl4000AdditionalWeight
	{
		DirtyFloatValue Weight { get; }
	}
}
