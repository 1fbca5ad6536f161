using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.KinematicMachine
{
	/// <summary>
	/// DomainObject for MADA datagroups.
	/// </summary>
	public interface IMadaParameter : INamedDomainObject
	{
		/// <summary>
		/// Gets or sets the name of the parameter group.
		/// </summary>
		[Persistent]
		string ParameterGroup { get; set; }

		/// <summary>
		/// Gets or sets the name of the MADA Parameter.
		/// </summary>
		[Persistent]
		string ParameterName { get; set; }

		/// <summary>
		/// Gets or sets the unit of the MADA Parameter.
		/// </summary>
		[Persistent]
		string ParameterUnit { get; set; }

		/// <summary>
		/// Gets or sets the current value of the MADA parameter.
		/// </summary>
		[Persistent]
		object ParameterValue { get; set; }

		/// <summary>
		/// Gets or sets the type of the value of the MADA parameter.
		/// </summary>
		/// <value>
		/// The type of the parameter value.
		/// </value>
		[Persistent]
		MadaParameterType ParameterValueType { get; set; }

		/// <summary>
		/// Gets a list of sub parameters.
		/// </summary>
		[Composition]
		IDomainObjectList<IMadaParameter> SubParameters { get; }
	}
}
