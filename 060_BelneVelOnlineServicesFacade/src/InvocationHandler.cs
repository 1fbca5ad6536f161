/*
 * Runs calls against a WCF service proxy taken from a ProxyCache. For each request it checks the
 * arguments and the disposed state, selects a proxy and invokes the delegate. On success it
 * confirms the proxy, which records it for the request name and confirms credentials. On failure
 * it rejects the proxy and rethrows. A proxy that last served the same request name successfully
 * is reused unless it is faulted; otherwise a roles query decides between the default and the
 * secure proxy. The handler owns its cache and disposes it.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;

using JetBrains.Annotations;

using BelneVel.Contracts.Security;

namespace BelneVel.OnlineServicesFacade
{
	public class InvocationHandler<T> : IInvocationHandler<T>
		where T : class
	{
		private readonly bool isLocalHost;
		private bool disposed;

		/// <summary>
		/// The cache is owned from here on: disposing the handler disposes the cache.
		/// </summary>
		public InvocationHandler([NotNull] ProxyCache<T> proxyCache, bool isLocalHost)
		{
			ProxyCache = proxyCache ?? throw new ArgumentNullException(nameof(proxyCache));
			this.isLocalHost = isLocalHost;
		}

		#region IInvocationHandler implementation

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed & disposing)
				this.ProxyCache?.Dispose();
			this.disposed = true;
		}

		private ProxyCache<T> ProxyCache
		{
			get;
		}

		public void ExecuteRequest(
			Action<T> request, string requestName, bool forceUseExistingProxy)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (requestName == null)
				throw new ArgumentNullException(nameof(requestName));

			EnsureNotDisposed();
			T proxy = GetProxy(requestName, forceUseExistingProxy);
			try
			{
				request(proxy);
				ProxyCache.ConfirmProxy(requestName, proxy);
			}
			catch (Exception exception)
			{
				// Only a MessageSecurityException makes the cache reject the stored credentials;
				// other failures keep them. The bare throw rethrows the original exception with
				// its stack trace.
				ProxyCache.RejectProxy(proxy, exception is MessageSecurityException);
				throw;
			}
		}

		public TResponse ExecuteRequest<TResponse>(Func<T, TResponse> request, string requestName, bool forceUseExistingProxy)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			if (requestName == null)
				throw new ArgumentNullException(nameof(requestName));

			EnsureNotDisposed();
			T proxy = GetProxy(requestName, forceUseExistingProxy);
			try
			{
				TResponse response = request(proxy);
				ProxyCache.ConfirmProxy(requestName, proxy);
				return response;
			}
			catch (Exception exception)
			{
				ProxyCache.RejectProxy(proxy, exception is MessageSecurityException);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// The service name is T's full name with ".IAsync" replaced by ".I", so an async contract
		/// looks up the roles of its sync counterpart (for example "X.IAsyncFoo" becomes "X.IFoo").
		/// Any exception gives null, which IsAnonymousAccessAllowed treats as allowing anonymous
		/// access.
		/// </summary>
		private static GetRolesResult GetRequiredRoles(string requestName, IRolesService rolesService)
		{
			try
			{
				var request = new GetRolesRequest
				{
					ServiceName = typeof(T).FullName?.Replace(".IAsync", ".I"),
					OperationName = requestName,
				};
				return rolesService.GetRoles(request);
			}
			catch (ActionNotSupportedException)
			{
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private void EnsureNotDisposed()
		{
			if (this.disposed) throw new ObjectDisposedException(nameof(InvocationHandler<T>));
		}

		private T GetProxy(string requestName, bool forceUseExisting = false)
		{
			if (this.isLocalHost)
			{
				return this.ProxyCache.GetDefaultProxy(forceUseExisting);
			}
			if (this.ProxyCache.TryGetProxy(requestName, out T existingProxy))
			{
				// A faulted cached proxy is only unmapped here, and control falls through to a
				// fresh selection. With forceUseExisting set, the faulted proxy is returned as is.
				if (!forceUseExisting && this.IsFaulted(existingProxy))
				{
					this.ProxyCache.RemoveProxy(existingProxy);
				}
				else
				{
					return existingProxy;
				}
			}

			return this.IsAnonymousAccessAllowed(requestName) ?
				this.ProxyCache.GetDefaultProxy(forceUseExisting) :
				this.ProxyCache.GetSecureProxy(forceUseExisting);
		}

		/// <summary>
		/// Anonymous access is allowed when the default proxy is not an IRolesService, when the
		/// roles lookup returned null, when no roles are listed, or when DefaultRole is among the
		/// roles. For example, Roles ["Admin"] with DefaultRole "Guest" requires the secure proxy.
		/// The call may create the default proxy or replace a faulted one.
		/// </summary>
		protected bool IsAnonymousAccessAllowed(string requestName)
		{
			if (this.ProxyCache.GetDefaultProxy(false) is IRolesService rolesService)
			{
				GetRolesResult requiredRoles = GetRequiredRoles(requestName, rolesService);
				return ((requiredRoles == null) ||
				        (requiredRoles.Roles.Length == 0) ||
				        requiredRoles.Roles.Contains(requiredRoles.DefaultRole));
			}
			return true;
		}

		/// <summary>
		/// The cast requires every proxy to implement ICommunicationObject; otherwise it throws
		/// InvalidCastException.
		/// </summary>
		protected bool IsFaulted(T proxy)
		{
			return ((ICommunicationObject)proxy).State == CommunicationState.Faulted;
		}
	}
}
