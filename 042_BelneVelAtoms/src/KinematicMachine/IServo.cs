using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// DomainObject for a servo.
	/// </summary>
	public interface IServo : INamedDomainObject, IProductData
	{
		/// <summary>
		/// Gets the parameters of this servo
		/// </summary>
		[Composition]
		[System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.Obsolete("Obsolete since WoV 3.0")]
		IDomainObjectList<IMadaParameter> MachineData { get; }
	}
}
