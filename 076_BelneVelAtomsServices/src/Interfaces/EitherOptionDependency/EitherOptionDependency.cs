using System.Collections.Generic;
using System.Runtime.Serialization;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.Interfaces.EitherOptionDependency
{
	/// <summary>
	/// Container for either-option dependencies.
	/// If multiple <see cref="Dependency"/> are assigned, one of the <see cref="Dependency"/> must be installed.
	/// </summary>
	public class EitherOptionDependency
	{
		/// <summary>
		/// Creates a new instance of a <see cref="EitherOptionDependency"/>.
		/// </summary>
		/// <param name="dependencies">option dependencies which are treated as either option dependencies.</param>
		public EitherOptionDependency(params Dependency[] dependencies)
		{
			// The passed array is copied, so later changes to the array do not change this
			// dependency.
			Dependencies = new List<Dependency>(dependencies);
		}
		/// <summary>
		/// Creates a new instance of a <see cref="EitherOptionDependency"/>.
		/// </summary>
		/// <param name="dependencies">option dependencies which are treated as either option dependencies.</param>
		public EitherOptionDependency(IEnumerable<Dependency> dependencies)
		{
			Dependencies = new List<Dependency>(dependencies);
		}

		/// <summary>
		/// Init of new EitherOptionDependency. Needed for serialization.
		/// </summary>
		public EitherOptionDependency() {
			// Starting with an empty list means a serialized instance with no dependencies never
			// has a null list.
			Dependencies = new List<Dependency>();
		}

		/// <summary>
		/// Option dependencies that are defined for either option dependency behavior.
		/// </summary>
		[DataMember]
		public IList<Dependency> Dependencies { get; private set; }
	}
}
