using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Simulation
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;

	/// <summary>
	/// Defines an implementation of the <see cref="ISimulationExtensionProvider"/> interface,
	/// which uses the MEF container to resolve implementations of the <see cref="ISimulationExtension"/>
	/// and <see cref="ISimulationControllerExtension"/> interfaces.
	/// </summary>
	[Export(typeof(ISimulationExtensionProvider))]
	public class SimulationExtensionProvider : ISimulationExtensionProvider
	{
		#region IExtensionProvider Members

		/// <summary>
		/// Gets all simulation extensions for simulation components.
		/// </summary>
		public IEnumerable<ISimulationControllerExtension> GetControllerExtensions(ISimComponent component)
		{
			if (component == null)
				throw new ArgumentNullException(nameof(component));

			// Extensions without a priority sort last; lower numbers come first. The list is
			// materialised so callers see a fixed snapshot.
			var extensions = IoC.GetAll<ISimulationControllerExtension>()
				.Where(extension => extension.IsApplyable(component))
				.OrderBy(extension => extension.Priority ?? int.MaxValue)
				.ToList();

			return extensions;
		}

		/// <summary>
		/// Gets all simulation extensions for a collection of simulation component.
		/// </summary>
		public IEnumerable<ISimulationExtension> GetExtensions(IEnumerable<ISimComponent> components)
		{
			if (components == null)
				throw new ArgumentNullException(nameof(components));

			// Each extension decides on the whole component set at once; no ordering is applied.
			var extensions = IoC.GetAll<ISimulationExtension>().Where(extension => extension.IsApplyable(components))
				.ToList();

			return extensions;
		}

		#endregion
	}
}
