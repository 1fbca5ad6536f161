/*
 * A ProxyFactory variant for duplex contracts. It overrides channel factory creation to build a
 * DuplexChannelFactory. The callback object is fetched from a delegate at that moment, rather than
 * being fixed at construction, and it is the instance that receives the service's calls back to
 * the client.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using JetBrains.Annotations;

using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
	internal class DuplexProxyFactory<T> : ProxyFactory<T> where T : class
	{
		#region Private Fields

		private readonly Func<object> getCallbackInstance;

		#endregion Private Fields

		#region Construction and Destruction

		public DuplexProxyFactory([NotNull] DeviceInfo target, [NotNull] string endpointName, ProxySettings settings,
			Func<object> getCallbackInstance)
			: base(target, endpointName, settings)
		{
			this.getCallbackInstance = getCallbackInstance;
		}

		#endregion Construction and Destruction

		#region Protected Methods

		protected override ChannelFactory<T> CreateChannelFactory(Binding binding, EndpointAddress endpointAddress)
		{
			// getCallbackInstance is invoked again on every call to this method.
			return new DuplexChannelFactory<T>(getCallbackInstance.Invoke(), binding, endpointAddress);
		}

		#endregion Protected Methods
	}
}
