/*
 * Keeps the inherited Version in step with the component's firmware version property. The version
 * is read once at construction and again whenever a property monitor reports a change to that
 * property. Dispose unsubscribes, disposes the monitor and raises Disposed, and later calls do
 * nothing.
 */
using System;
using BelneVel.Krl2.Parsing;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore
{
	internal class LanviTixSystemModulesProvider : SystemModulesProvider, IDisposable
	{
		private const string FirmwarePropertyName = "Controller::Firmware Version";

		private readonly PropertyMonitor propertyMonitor;

		private bool disposed;

		internal event EventHandler Disposed;

		public LanviTixSystemModulesProvider(ISimComponent component)
		{
			this.Component = component ?? throw new ArgumentNullException(nameof(component));

			// Called before subscribing, so Version is set even if the property never changes.
			UpdateVersion();

			this.propertyMonitor = new PropertyMonitor(component);
			this.propertyMonitor.PropertyChanged += OnPropertyChanged;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public ISimComponent Component { get; }

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			if (disposing)
			{
				this.propertyMonitor.PropertyChanged -= OnPropertyChanged;
				this.propertyMonitor.Dispose();

				this.Disposed?.Invoke(this, EventArgs.Empty);
			}

			this.disposed = true;
		}

		private void OnPropertyChanged(object sender, PropertyEventArgs e)
		{
			var name = e.Property.Name;
			if (Equals(name, FirmwarePropertyName))
			{
				this.UpdateVersion();
			}
		}

		private void UpdateVersion()
		{
			var firmwareVersion = Component.GetPropertyValue(FirmwarePropertyName, () => string.Empty);

			if (!string.IsNullOrEmpty(firmwareVersion))
			{
				// An empty or unparsable value falls back to MaximumVersion, while a value such as
				// 8.3.1 parses to that version.
				Version = System.Version.TryParse(firmwareVersion, out var version) ? version : SystemModulesProvider.MaximumVersion;
			}
			else
			{
				Version = SystemModulesProvider.MaximumVersion;
			}
		}
	}
}
