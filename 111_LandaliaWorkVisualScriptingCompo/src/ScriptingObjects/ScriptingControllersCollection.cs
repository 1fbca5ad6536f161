using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
	/// <summary>
	/// Class <see cref="ScriptingControllersCollection"/> for the controllers collection.
	/// </summary>
	public class ScriptingControllersCollection : IScriptingControllersCollection
	{
		private readonly IContainer container;

		private readonly IDomainObjectService domainObjectService;

		/// <summary>
		/// Cached on first use; it keeps the list taken from the cell at that time.
		/// </summary>
		private IDomainObjectList<IDeviceController> deviceControllers;

		private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingControllersCollection>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptingControllersCollection"/> class.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="domainObjectService"><see cref="IDomainObjectService"/> to execute atomic operations to create and alter the DomainModel. </param>
		public ScriptingControllersCollection([NotNull] IContainer container, [NotNull] IDomainObjectService domainObjectService)
		{
			if (domainObjectService == null)
			{
				throw new ArgumentNullException(nameof(domainObjectService));
			}

			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			this.domainObjectService = domainObjectService;

			this.container = container;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Gets an enumerator for the <see cref="IScriptingController"/>.
		/// </summary>
		/// <returns>Return an <see cref="IEnumerator{T}"/> from <see cref="IScriptingController"/></returns>
		public IEnumerator<IScriptingController> GetEnumerator()
		{
			// Every enumeration creates new wrappers, so state such as the removed flag does not
			// carry across enumerations.
			return this.DeviceControllers.Select(controller => new ScriptingController(this.container, controller, this.domainObjectService)).GetEnumerator();
		}

		/// <summary>
		/// Creates a new <see cref="IScriptingController"/> with the given name for the cell, using the default controllers catalog.
		/// </summary>
		/// <param name="name">display name of the controller</param>
		/// <returns> An <see cref="IScriptingController"/></returns>
		public IScriptingController Add(string name)
		{
			// Uses the default controllers catalog.
			return this.Add(name, KnownCatalogs.LandaliaControllersCatalogName);
		}

		/// <summary>
		/// Creates a new <see cref="IScriptingController"/> with the given name, catalog name for the cell.
		/// </summary>
		/// <param name="name">display name of the controller</param>
		/// <param name="catalogName">Catalog name of the controller</param>
		/// <returns>An <see cref="IScriptingController"/></returns>
		public IScriptingController Add(string name, string catalogName)
		{
			var deviceController = this.domainObjectService.AddController(name, catalogName);
			this.logger.Debug($"A controller with name {name} [Catalog: {catalogName}] was added to the cell.");
			return new ScriptingController(this.container, deviceController, this.domainObjectService);
		}

		/// <summary>
		/// Removes the controller with the given name from the cell.
		/// </summary>
		/// <param name="name">The display name (preference) or id of the controller.</param>
		/// <returns>If the controller was removed. Returns false if the controller was not found</returns>
		public bool Remove(string name)
		{
			// Matches either display name or Name, ordinal and case-sensitive; only the first
			// match is removed even if several share the name.
			var controller = this.DeviceControllers.FirstOrDefault(x => x.DisplayName == name || x.Name == name);
			if (controller == null)
			{
				this.logger.Debug($"A controller with name {name} was not found. Nothing was removed");
				return false;
			}

			this.domainObjectService.Remove(controller);
			this.logger.Debug($"The controller {name} was removed.");
			return true;
		}

		/// <summary>
		/// Gets the <see cref="ScriptingController"/> at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Returns an <see cref="IScriptingController"/> at the index.</returns>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the specified device can not be found.</exception>
		public IScriptingController this[int index]
		{
			get
			{
				// Only the upper bound is checked here; a negative index is passed on to the list.
				if (this.DeviceControllers.Count <= index)
				{
					throw new ScriptException($"A controller with index {index} does not exist");
				}

				return new ScriptingController(this.container, this.DeviceControllers[index], this.domainObjectService);
			}
		}

		/// <summary>
		/// Gets the <see cref="ScriptingController"/> with display name name.
		/// </summary>
		/// <param name="name">The display name (preference) or id of the controller.</param>
		/// <returns>Returns an <see cref="IScriptingController"/> with display name.</returns>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the specified device can not be found.</exception>
		public IScriptingController this[string name]
		{
			get
			{
				// The first controller in list order whose display name or Name equals the
				// argument is returned, so a display name can shadow another controller's Name.
				var foundController = this.DeviceControllers.FirstOrDefault(x => x.DisplayName == name || x.Name == name);
				if (foundController == null)
				{
					throw new ScriptException($"A controller with name {name} does not exist");
				}

				return new ScriptingController(this.container, foundController, this.domainObjectService);
			}
		}

		/// <summary>
		/// Get the device controller list from domain object service.
		/// </summary>
		public IDomainObjectList<IDeviceController> DeviceControllers
		{
			get
			{
				// The list reference is taken from the cell once and then reused.
				return this.deviceControllers ?? (this.deviceControllers = this.domainObjectService.GetCell().DeviceControllers);
			}
		}
	}
}
