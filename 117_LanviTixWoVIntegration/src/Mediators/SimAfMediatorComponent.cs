using System;
using System.ComponentModel;
using Syritia.Components;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Provides a service component for the WoV AF
	/// </summary>
	public sealed class SimAfMediatorComponent : IComponent
	{
		private IMessageLogs2 messageLogs2;

		/// <summary>
		/// Free any resources.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Gets or sets the ISite associated with the Component.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Gets a service of requested type.
		/// </summary>
		/// <param name="serviceType">Requested type</param>
		/// <returns>An instance of the service or null.</returns>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IMessageLogs2))
			{
				// Created once on first request; Site has to be set before this call or it throws.
				return this.messageLogs2 ?? (this.messageLogs2 =
					new MessageLogsImpl(this.Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2,
						IoC.Get<IMessageService>()));
			}
			// All other service types are resolved through the application loader.
			return AppLoader.Instance.GetComponentInstance(serviceType);
		}

		#region Event handling

		/// <summary>
		/// This event may be raised by the designer if new components are added or existing removed.
		/// This event does only have relevance for the designer.
		/// </summary>
		public event EventHandler Disposed;

		#endregion
	}
}
