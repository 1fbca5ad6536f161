using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// DomainObject for a motor.
	/// </summary>
	public interface IMotor : INamedDomainObject, IProductData
	{
		/// <summary>
		/// Gets the parameters of this motor
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.Obsolete("Obsolete since WoV 3.0")]
		IDomainObjectList<IMadaParameter> MachineData { get; }
	}
}
