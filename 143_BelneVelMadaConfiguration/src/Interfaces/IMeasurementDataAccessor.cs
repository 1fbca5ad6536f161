/*
 * Declares storage of one Frame per kinematic machine, addressed by the machine object, its string
 * id or a MachineTransformationIdentifier. Getters return a nullable Frame, so a missing entry is
 * null rather than a default frame. GetAllMeasurementData returns the whole map keyed by machine.
 * The remove overloads take a machine, an id, no argument, or remove only entries judged invalid.
 */
using BelneVel.MadaConfiguration.Helpers;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Interfaces
{
	public interface IMeasurementDataAccessor
	{
		IDictionary<Atoms.KinematicMachine.IKinematicMachine, Atoms.Kinematic.Frame> GetAllMeasurementData();

		Atoms.Kinematic.Frame? GetMeasurementData(MachineTransformationIdentifier transformationIdentifier);

		Atoms.Kinematic.Frame? GetMeasurementData(Atoms.KinematicMachine.IKinematicMachine machine);

		Atoms.Kinematic.Frame? GetMeasurementData(string machineId);

		void RemoveInvalidMeasurementData();

		void RemoveMeasurementData(Atoms.KinematicMachine.IKinematicMachine machine);

		void RemoveMeasurementData(string machineId);

		void RemoveMeasurementData();

		void SetMeasurementData(MachineTransformationIdentifier transformationIdentifier, Atoms.Kinematic.Frame frame);

		void SetMeasurementData(Atoms.KinematicMachine.IKinematicMachine machine, Atoms.Kinematic.Frame frame);

		void SetMeasurementData(string machineId, Atoms.Kinematic.Frame frame);
	}
}
