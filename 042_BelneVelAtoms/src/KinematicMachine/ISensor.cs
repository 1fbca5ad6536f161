using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// DomainObject for the position sensor of a drive.
	/// </summary>
	public interface ISensor : INamedDomainObject, IProductData
	{
	}
}
