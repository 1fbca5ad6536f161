/*
 * Supplies the property box for a selected KRL robot executor, except while the current
 * application context has the id "Author". GetProperties wraps the executor's
 * ProgramManager.SimulationConfiguration in a SimulationConfigurationWrapper, along with the
 * controller selection dialog and the online connection manager. It returns a private box that
 * lists the wrapper's properties and disposes the wrapper with itself. Both services are imported
 * lazily and are only created on the first GetProperties call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.Properties;
using TelveVo.Create3D;
using IPropertyResolver = LanviTix.Properties.IPropertyResolver;

namespace LanviTix.Programming.PropertyEditor.Resolvers {
	[Export(typeof(IPropertyResolver))]
	public class KrlExecutorPropertyResolver : IPropertyResolver {
		private readonly IApplicationContext applicationContext;
		/// <summary>
		/// Lazy, so the dialog and the connection manager are not built while CanHandle is only
		/// probing selections.
		/// </summary>
		private readonly Lazy<IControllerSelectionDialog> controllerSelection;
		private readonly Lazy<IOnlineConnectionManager> connectionManager;

		[ImportingConstructor]
		public KrlExecutorPropertyResolver(
			[Import] IApplicationContext applicationContext,
			[Import]Lazy<IControllerSelectionDialog> controllerSelection,
			[Import]Lazy<IOnlineConnectionManager> connectionManager) {
			this.applicationContext = applicationContext;
			this.controllerSelection = controllerSelection;
			this.connectionManager = connectionManager;
		}

		public int Priority => 10;

		public bool CanHandle(object selectedObject) {
			// In the "Author" context no executor properties are offered, whatever the selection.
			// A null Current compares as not equal and does not block.
			if (applicationContext.Current?.Id == "Author") {
				return false;
			}

			return selectedObject is IKrlRobotExecutor;
		}

		public IPropertyBox GetProperties(object selectedObject) {
			// The cast assumes CanHandle returned true for this object. Any other type throws
			// InvalidCastException here.
			var simConfig = new SimulationConfigurationWrapper(((IKrlRobotExecutor)selectedObject).ProgramManager.SimulationConfiguration,
				controllerSelection.Value,
				connectionManager.Value);
			return new KrlExecutorPropertyBox(simConfig);
		}

		/// <summary>
		/// Owns the wrapper it is given. Disposing the box disposes the wrapper.
		/// </summary>
		private sealed class KrlExecutorPropertyBox : IPropertyBox {
			private readonly SimulationConfigurationWrapper simConfig;
			private bool disposed;

			public KrlExecutorPropertyBox(SimulationConfigurationWrapper simConfig) {
				this.simConfig = simConfig;
			}

			public event EventHandler PropertyCollectionChanged;

			public IEnumerable<IPropertyDescriptor> GetProperties() {
				return simConfig.GetProperties();
			}

			public void Dispose() {
				Dispose(true);
			}

			private void Dispose(bool disposing) {
				// The disposed flag makes a second Dispose call a no-op, so the wrapper is
				// disposed at most once.
				if (disposing & !disposed) {
					simConfig.Dispose();
				}

				disposed = true;
			}
		}
	}
}
