/*
 * Exposes current, voltage, motor version and special-case key as read-only values.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
	public interface IMotorFileName
	{
		int Current { get; }

		int MotorVersion { get; }

		string SpecialCaseKey { get; }

		int Voltage { get; }
	}
}
