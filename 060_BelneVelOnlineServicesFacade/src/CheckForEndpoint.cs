using System;
using System.ServiceModel;

using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Services;

namespace BelneVel.OnlineServicesFacade
{
	/// <summary> Represents testing if an endpoint is reachable. </summary>
	public static class CheckForEndpoint
	{
		#region Public methods

		/// <summary>
		/// Determines whether [is endpoint reachable] [the specified endpoint name].
		/// </summary>
		/// <typeparam name="TService">The type of the service it checks for.</typeparam>
		/// <param name="address">The address to check the endpoint for.</param>
		/// <param name="endpointName">Name of the endpoint.</param>
		/// <returns><c>true</c> if [is endpoint reachable] [the specified endpoint name]; otherwise, <c>false</c>.</returns>
		public static bool IsEndpointReachable<TService>(string address, string endpointName)
		{
			return IsEndpointReachable<TService>(address, endpointName, null);
		}


		/// <summary>
		/// Determines whether [is endpoint reachable] [the specified endpoint name].
		/// </summary>
		/// <typeparam name="TService">The type of the service it checks for.</typeparam>
		/// <param name="address">The address to check the endpoint for.</param>
		/// <param name="endpointName">Name of the endpoint.</param>
		/// <param name="timeout">The timeout of the request.</param>
		/// <returns><c>true</c> if [is endpoint reachable] [the specified endpoint name]; otherwise, <c>false</c>.</returns>
		public static bool IsEndpointReachable<TService>(string address, string endpointName, TimeSpan timeout)
		{
			return IsEndpointReachable<TService>(address, endpointName, null, timeout);
		}


		/// <summary>
		/// Determines whether [is endpoint reachable] [the specified endpoint name].
		/// </summary>
		/// <typeparam name="TService">The type of the service it checks for.</typeparam>
		/// <param name="address">The address to check the endpoint for.</param>
		/// <param name="endpointName">Name of the endpoint.</param>
		/// <param name="callback">The callback if channel is duplextype.</param>
		/// <returns><c>true</c> if [is endpoint reachable] [the specified endpoint name]; otherwise, <c>false</c>.</returns>
		public static bool IsEndpointReachable<TService>(string address, string endpointName, object callback)
		{
			// Without an explicit timeout, the probe gives up after one second.
			return IsEndpointReachable<TService>(address, endpointName, callback, TimeSpan.FromSeconds(1));
		}


		/// <summary>
		/// Determines whether [is endpoint reachable] [the specified endpoint name].
		/// </summary>
		/// <typeparam name="TService">The type of the service it checks for.</typeparam>
		/// <param name="address">The address to check the endpoint for.</param>
		/// <param name="endpointName">Name of the endpoint.</param>
		/// <param name="callback">The callback if channel is duplextype.</param>
		/// <param name="timeout">The timeout of the request.</param>
		/// <returns><c>true</c> if [is endpoint reachable] [the specified endpoint name]; otherwise, <c>false</c>.</returns>
		public static bool IsEndpointReachable<TService>(string address, string endpointName, object callback, TimeSpan timeout)
		{
			// The port and endpoint name come from the named client configuration, so the probe
			// only reaches endpoints that configuration knows.
			var clientConfiguration = ProxyFactoryHelper.GetClientConfiguration(endpointName);
			var endpointAddress = ProxyFactoryHelper.CreateEndpoint(
				"net.tcp", address, clientConfiguration.Port, clientConfiguration.EndpointName
				);
			// The probe uses an unsecured binding with reliable sessions on, and its timeout also
			// bounds open, send and receive, so a silent host costs at most about that long.
			var netTcpBinding = new NetTcpBinding(SecurityMode.None, true)
			{
				OpenTimeout = timeout,
				SendTimeout = timeout,
				ReceiveTimeout = timeout,
			};
			// A duplex channel factory is used even when the callback is null, so TService is
			// expected to be a duplex contract.
			var communicationObject = (ICommunicationObject)DuplexChannelFactory<TService>.CreateChannel(callback, netTcpBinding, endpointAddress);
			bool success = true;
			try
			{
				// A successful Open is the whole test; no operation is called on the service.
				communicationObject.Open();
				// Close is started without waiting, so the caller is not held up by the close
				// handshake and close errors are not reported.
				communicationObject.BeginClose(null, null);
			}
			catch (Exception)
			{
				// Any failure, whether a timeout, refused connection or configuration error,
				// counts as unreachable rather than being passed on.
				success = false;
			}
			return success;
		}
		#endregion
	}
}
