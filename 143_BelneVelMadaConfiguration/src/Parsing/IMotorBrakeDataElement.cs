/*
 * Declares read-write brake data: an Available flag and nine double values for times, torques,
 * voltages, energy and cooling. IMotorFileContent.BrakeData returns this type.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfiguration.Parsing
{
	public interface IMotorBrakeDataElement
	{
		bool Available { get; set; }

		double CloseTime { get; set; }

		double CoolOffCoeff { get; set; }

		double HoldingTorque { get; set; }

		double MaxPermanentVoltage { get; set; }

		double MaximalEnergy { get; set; }

		double OpenTime { get; set; }

		double PowerSaveDelay { get; set; }

		double PowerSaveVoltage { get; set; }

		double Torque { get; set; }
	}
}
