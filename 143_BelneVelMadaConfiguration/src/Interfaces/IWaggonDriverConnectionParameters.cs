/*
 * Identifies a driver, a channel type and an int channel index, each as an IProperty.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
	public interface IWaggonDriverConnectionParameters : IParameters
	{
		IProperty<string> DriverId { get; }

		IProperty<string> ChannelTypeId { get; }

		IProperty<int> ChannelIndex { get; }
	}
}
