using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CellServices;

namespace BelneVel.AtomsServices.Interfaces.DeviceControllerServices
{
	/// <summary>
	/// Eventargs for ChildsChanged events of the <see cref="IDeviceController"/>
	/// </summary>
	public class ControllerChildsChangedEventArgs<T>
		: DomainObjectsListChangedEventArgs<T> where T : IDomainObject
	{
		/// <summary>
		/// Creates and initializes a new instance of the <see cref="ControllerChildsChangedEventArgs{T}"/>.
		/// </summary>
		/// <param name="listChangedType">The <see cref="ListChangedType"/> that defines the action.</param>
		/// <param name="newIndex">The new index of the changed object.</param>
		/// <param name="oldIndex">The old index of the changed object.</param>
		/// <param name="controller">The controller that owns the objects.</param>
		/// <param name="oldValues">The list of the objects before the action.</param>
		/// <param name="currentValues">The list of the objects after the action.</param>
		public ControllerChildsChangedEventArgs(ListChangedType listChangedType, int newIndex, int oldIndex, IDeviceController controller, System.Collections.Generic.IList<T> oldValues, System.Collections.Generic.IList<T> currentValues)
			: base(listChangedType, newIndex, oldIndex, oldValues, currentValues)
		{
			// The controller is stored as it was passed, without a null check.
			DeviceController = controller;
		}

		/// <summary>
		/// The <see cref="IDeviceController"/> of the changed objects.
		/// </summary>
		public IDeviceController DeviceController { get; private set; }
	}
}
