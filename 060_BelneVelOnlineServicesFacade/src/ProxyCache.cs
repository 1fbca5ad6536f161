/*
 * Keeps two lazily created proxies from an IProxyFactory. The default proxy is built with
 * NoCredentialProvider, and the secure proxy is built with the supplied credential provider. A
 * faulted proxy is replaced on the next request unless the caller forces reuse. Two dictionaries
 * map request names to the proxy that last served them successfully, and each proxy to its request
 * names. The credential provider is told to confirm credentials after a successful secure call and
 * to reject them after a security failure. Disposal closes or aborts both proxies and clears the
 * maps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;

using JetBrains.Annotations;

namespace BelneVel.OnlineServicesFacade
{
	public class ProxyCache<T> : IDisposable
		where T : class
	{
		[CanBeNull]
		private readonly ICredentialProvider credentialProvider;

		/// <summary>
		/// Kept in step with requestToProxy by AddProxyForRequest and RemoveProxy. One proxy can
		/// serve many request names, but each name maps to one proxy.
		/// </summary>
		private readonly Dictionary<T, List<string>> proxyToRequests = new Dictionary<T, List<string>>();

		private readonly Dictionary<string, T> requestToProxy = new Dictionary<string, T>();

		[NotNull]
		private readonly IProxyFactory<T> factory;

		private T defaultProxy;
		private bool disposed;

		private T secureProxy;

		public ProxyCache([NotNull] IProxyFactory<T> factory, [CanBeNull] ICredentialProvider credentialProvider)
		{
			this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
			this.credentialProvider = credentialProvider;
		}

		public void ConfirmProxy([NotNull] string requestName, [NotNull] T proxy)
		{
			if (requestName == null)
				throw new ArgumentNullException(nameof(requestName));
			if (proxy == null)
				throw new ArgumentNullException(nameof(proxy));

			AddProxyForRequest(requestName, proxy);
			// Credentials are confirmed only when the call used the secure proxy and that proxy is
			// not faulted.
			ConfirmCredentials(proxy);
		}

		private void ConfirmCredentials(T proxy)
		{
			if (Equals(proxy, this.secureProxy)
			    && !this.IsFaulted(proxy))
			{
				this.credentialProvider?.ConfirmCredentials(this.factory.Target);
			}
		}

		private void AddProxyForRequest(string requestName, T proxy)
		{
			this.requestToProxy[requestName] = proxy;

			if (!this.proxyToRequests.TryGetValue(proxy, out List<string> requests))
			{
				requests = new List<string>();
				this.proxyToRequests[proxy] = requests;
			}

			// Repeated confirmations of the same request name leave a single entry in the list.
			if (!requests.Contains(requestName))
			{
				requests.Add(requestName);
			}
		}


		/// <summary>
		/// Only credentials are affected here; the proxy and its request mappings stay in place.
		/// </summary>
		public void RejectProxy(T proxy, bool resetCredentials)
		{
			if (resetCredentials && Equals(proxy, this.secureProxy))
			{
				this.credentialProvider?.RejectCredentials(this.factory.Target);
			}
		}


		/// <summary>
		/// DisposeProxy already unmaps every request name of that proxy. Clearing the default or
		/// secure field makes the next Get call create a new proxy.
		/// </summary>
		public void RemoveProxyForRequest(string requestName)
		{
			if (this.requestToProxy.TryGetValue(requestName, out T proxy))
			{
				DisposeProxy(proxy);
				if (Equals(proxy, this.defaultProxy))
					this.defaultProxy = null;
				if (Equals(proxy, this.secureProxy))
					this.secureProxy = null;
				this.requestToProxy.Remove(requestName);
			}
		}

		public bool TryGetProxy(string requestName, out T proxy)
		{
			return this.requestToProxy.TryGetValue(requestName, out proxy);
		}

		/// <summary>
		/// Example: with no default proxy, one is created and returned. If it later faults, the
		/// next call with forceUseExisting false disposes it and creates a replacement; with true,
		/// the faulted proxy is returned.
		/// </summary>
		internal T GetDefaultProxy(bool forceUseExisting)
		{
			if (this.defaultProxy == null)
			{
				this.defaultProxy = this.factory.CreateProxy(NoCredentialProvider.Instance);
				return this.defaultProxy;
			}

			if (forceUseExisting || !this.IsFaulted(this.defaultProxy))
			{
				return this.defaultProxy;
			}

			DisposeProxy(this.defaultProxy);
			this.defaultProxy = this.factory.CreateProxy(NoCredentialProvider.Instance);

			return this.defaultProxy;
		}

		internal T GetSecureProxy(bool forceUseExisting)
		{
			// A secure proxy needs a credential provider; without one the call throws
			// InvalidOperationException rather than building an unauthenticated proxy.
			if (this.credentialProvider == null)
			{
				throw new InvalidOperationException(
					"Could not create a secure proxy because no credential provider is available.");
			}
			if (this.secureProxy == null)
			{
				this.secureProxy = this.factory.CreateProxy(this.credentialProvider);
				return this.secureProxy;
			}
			if (forceUseExisting || !this.IsFaulted(this.secureProxy))
			{
				return this.secureProxy;
			}

			DisposeProxy(this.secureProxy);
			RenewProxy(this.secureProxy);
			this.secureProxy = this.factory.CreateProxy(this.credentialProvider);

			return this.secureProxy;
		}

		private T RenewProxy(T proxy)
		{
			return proxy;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					DisposeProxy(this.defaultProxy);
					DisposeProxy(this.secureProxy);
					this.requestToProxy.Clear();
					this.proxyToRequests.Clear();
				}
			}
			this.disposed = true;
		}

		/// <summary>
		/// A channel that is Created, Opening or Opened is closed, a Faulted channel is aborted,
		/// and a Closing or Closed channel is left alone. Errors are traced, not thrown. A null
		/// proxy passes through as a no-op.
		/// </summary>
		private void DisposeProxy(T proxy)
		{
			if (proxy is IClientChannel channel)
			{
				try
				{
					switch (channel.State)
					{
						case CommunicationState.Created:
						case CommunicationState.Opened:
						case CommunicationState.Opening:
							channel.Close();
							break;
						case CommunicationState.Faulted:
							channel.Abort();
							break;
					}
				}
				catch (Exception exception)
				{
					Trace.WriteLine(string.Format(
						CultureInfo.InvariantCulture, "*** Error in DeploymentFacade.Dispose! {0}", exception
					));
				}
			}
			RemoveProxy(proxy);
			(proxy as IDisposable)?.Dispose();
		}

		/// <summary>
		/// Only the request mappings are removed; the channel itself is not closed or disposed.
		/// </summary>
		internal void RemoveProxy(T proxy)
		{
			if (proxy == null)
				return;

			if (this.proxyToRequests.TryGetValue(proxy, out List<string> requests))
			{
				this.proxyToRequests.Remove(proxy);
				foreach (string requestName in requests)
				{
					this.requestToProxy.Remove(requestName);
				}
			}
		}

		private bool IsFaulted(T proxy)
		{
			return ((ICommunicationObject)proxy).State == CommunicationState.Faulted;
		}

		#region IDisposable implementation

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
