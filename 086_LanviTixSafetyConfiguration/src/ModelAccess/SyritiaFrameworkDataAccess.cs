/*
 * Acts as the gateway between the safety configuration providers and the component framework. It
 * resolves the safety config provider, atoms services and object store once at construction, then
 * answers controller, catalog, print and import/export requests from them. Controllers are
 * identified by the domain object path the object store gives them. GetSafetyConfigDataAccess
 * turns such a path first into a controller and then into that controller's safety configuration.
 * Several lookups return null when a service or controller is missing, while the print document,
 * print manager and import/export getters throw ServiceNotFoundException instead.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Interfaces.PrintManager;
using BelneVel.Interfaces.Safety;
using LanviTix.SafetyConfiguration.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;

namespace LanviTix.SafetyConfiguration.ModelAccess
{
	/// <summary>
	/// Defines a data provider for general SYRITIA framework data.
	/// </summary>
	[Export(typeof(ISyritiaFrameworkDataAccess))]
	public class SyritiaFrameworkDataAccess : ISyritiaFrameworkDataAccess
	{
		private readonly ISyritiaComponentFramework syritiaComponent;
		private readonly IAtomsServices atomsServices;
		private readonly IObjectStore objectStore;
		private readonly ISafetyConfigProvider safetyConfigProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyritiaFrameworkDataAccess" /> class.
		/// </summary>
		/// <param name="syritiaComponent">The componentFramework.</param>
		[ImportingConstructor]
		public SyritiaFrameworkDataAccess([Import(typeof(ISyritiaComponentFramework))] ISyritiaComponentFramework syritiaComponent)
		{
			this.syritiaComponent = syritiaComponent;
			// Each service is fetched once with an as cast, so a missing or differently typed
			// service leaves its field null instead of failing here.
			safetyConfigProvider = syritiaComponent.GetService(typeof(ISafetyConfigProvider)) as ISafetyConfigProvider;
			atomsServices = syritiaComponent.GetService(typeof(IAtomsServices)) as IAtomsServices;
			objectStore = syritiaComponent.GetService(typeof(IObjectStore)) as IObjectStore;
		}

		/// <inheritdoc/>
		public IPrintableDocumentsProvider GetSafetyPrintDocumentProvider()
		{
			// Printing and import/export are served by the same named component, cast to a
			// different interface in each getter. A failed lookup or cast throws
			// ServiceNotFoundException naming the requested interface.
			var printDocument = syritiaComponent.GetComponent("BelneVel.SafetyConfig.WorkVisualImpl.SafetyConfigWorkVisualComponent");
			return printDocument as IPrintableDocumentsProvider
			  ?? throw new ServiceNotFoundException(string.Format("The service {0} could not be resolved", typeof(IPrintableDocumentsProvider)));
		}

		/// <inheritdoc/>
		public IImportExportFactory GetImportExportFactory()
		{
			var importExportComponent = syritiaComponent.GetComponent("BelneVel.SafetyConfig.WorkVisualImpl.SafetyConfigWorkVisualComponent");
			return importExportComponent as IImportExportFactory
			  ?? throw new ServiceNotFoundException(string.Format("The service {0} could not be resolved", typeof(IImportExportFactory)));
		}

		/// <inheritdoc/>
		public IPrintManager GetPrintManager()
		{
			var printManager = this.syritiaComponent.GetService<IPrintManager>();
			return printManager
			   ?? throw new ServiceNotFoundException(string.Format("The service {0} could not be resolved", typeof(IPrintManager)));
		}

		/// <summary>
		/// Gets the bus synchronization service.
		/// </summary>
		/// <returns>The bus synchronization service.</returns>
		public IBusSynchronization GetBusSynchronizationService()
		{
			return this.syritiaComponent.GetService(typeof(IBusSynchronization)) as IBusSynchronization;
		}

		/// <summary>
		/// Gets the command provider service.
		/// </summary>
		/// <returns>The command provider service.</returns>
		public ICommandProvider GetCommandProviderService()
		{
			return this.syritiaComponent.GetService(typeof(ICommandProvider)) as ICommandProvider;
		}

		/// <inheritdoc/>
		public IDeviceController GetController(string controllerId)
		{
			var cell = this.atomsServices.TheCell;
			var deviceControllersList = cell?.DeviceControllers;

			// Compares each controller's domain object path with the id using string equality, and
			// the first match wins. No match, a null id or a missing cell gives null.
			return deviceControllersList?.FirstOrDefault(dc => this.GetDomainObjectPath(dc).Equals(controllerId));
		}

		/// <inheritdoc/>
		public IDomainObjectList<IDeviceController> GetControllers()
		{
			return this.atomsServices.TheCell?.DeviceControllers;
		}

		/// <inheritdoc/>
		public IEnumerable<IOptionDescription> GetControllersCatalogOptionEntries()
		{
			// FirstOrDefault on a key/value sequence yields a default pair, so catalog.Value is
			// null when no catalog is named "LandaliaControllers" and the next line throws.
			var catalog = this.objectStore.Solution.Catalogs.FirstOrDefault(entry => entry.Value.Name.Equals("LandaliaControllers"));
			return catalog.Value.GetChildrenOfType<IOptionDescription>(true);
		}

		/// <inheritdoc/>
		public string GetDomainObjectPath(IDomainObject domainObject)
		{
			// The object store's domain object manager builds the path from the object together
			// with its parent. This is the string GetController compares against controller ids.
			return this.objectStore.DomainObjectManager.GetPath(domainObject.Parent, domainObject);
		}

		/// <inheritdoc/>
		public IObjectStore GetObjectStore()
		{
			return this.objectStore;
		}

		/// <inheritdoc/>
		public ISafetyConfigDataAccess GetSafetyConfigDataAccess(string controllerId)
		{
			var controller = this.GetController(controllerId);
			// A controller without a firmware version gives null even though it exists, and a null
			// safety config provider also gives null. Callers therefore cannot tell these cases
			// apart from an unknown id.
			return controller?.FirmwareVersion != null
			  ? this.safetyConfigProvider?.GetSafetyConfiguration(controller)
			  : null;
		}
	}
}
