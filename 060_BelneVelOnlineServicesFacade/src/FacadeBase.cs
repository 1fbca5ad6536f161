/*
 * Wraps calls to service contract T against one target device, building an invocation handler from
 * a proxy factory and a proxy cache on first use. Subclasses supply the endpoint name and may
 * override the proxy settings, per-proxy setup and handler creation. Each request checks disposal,
 * logs the call with the target address and runs through the handler. On failure, the exception is
 * logged and passed to ExceptionHandler, and a non-null result is thrown in place of the original.
 * After Dispose, requests throw ObjectDisposedException.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.OnlineServicesFacade
{
  public abstract class FacadeBase<T> : IDisposable
    where T : class
  {
    private IInvocationHandler<T> invocationHandler;

    protected abstract string GetEndPointName();

    protected FacadeBase()
      : this(new DeviceInfo {BaseAddress = "localhost"}, null)
    {
    }

    protected DebugLogger OnlineLogger { get; } = new DebugLogger("BelneVel.Online", 0, TraceEventType.Verbose, typeof(T).Name);

    protected FacadeBase([NotNull] DeviceInfo target, ICredentialProvider credentialProvider)
    {
      // IsLocalHost, logging and proxy creation all dereference Target, so a null target is
      // rejected here.
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      Target = target;
      CredentialProvider = credentialProvider;
    }

    ~FacadeBase()
    {
      Dispose(false);
    }

    #region "IDisposable members"

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public bool IsDisposed { get; private set; }

    #endregion

    public DeviceInfo Target { get; }

    protected ICredentialProvider CredentialProvider { get; }

    /// <summary>
    /// Created on first access and reused after that. Dispose also reads this property, so
    /// disposing a facade that never ran a request builds a handler only to dispose it.
    /// </summary>
    protected IInvocationHandler<T> InvocationHandler
    {
      get
      {
        if (invocationHandler == null)
        {
          invocationHandler = CreateInvocationHandler();
        }
        return invocationHandler;
      }
    }

    protected bool IsLocalHost => string.Equals(Target.BaseAddress, "localhost", StringComparison.InvariantCultureIgnoreCase);

    protected virtual IInvocationHandler<T> CreateInvocationHandler()
    {
      var proxyFactory = new ProxyFactory<T>(Target, GetEndPointName(), GetProxySettings());
      proxyFactory.ProxyCreated += OnProxyCreated;
      return new InvocationHandler<T>(new ProxyCache<T>(proxyFactory, CredentialProvider), IsLocalHost);
    }

    /// <summary>
    /// Forwards the event's new proxy to the virtual overload, so subclasses can configure each
    /// proxy the factory creates.
    /// </summary>
    protected void OnProxyCreated(object sender, ProxyEventArgs<T> e)
    {
      OnProxyCreated(e.Proxy);
    }

    protected virtual void OnProxyCreated(T proxy)
    {
    }

    protected virtual void Dispose(bool disposing)
    {
      // Finalizers pass false and return here, so the handler is released only through an explicit
      // Dispose. A second Dispose does nothing.
      if (IsDisposed || !disposing)
      {
        return;
      }

      // The finally block marks the facade disposed even if the handler's Dispose throws, so a
      // later Dispose call will not try again.
      try
      {
        InvocationHandler.Dispose();
      }
      finally
      {
        IsDisposed = true;
      }
    }

    protected void EnsureNotDisposed()
    {
      if (IsDisposed)
      {
        var errorMessage = string.Format("The \"{0}\" for target \"{1}\" is already disposed!", GetType().Name, Target);
        throw new ObjectDisposedException(errorMessage);
      }
    }

    protected void ExecuteRequest(Action<T> request, [CallerMemberName] string requestName = null)
    {
      ExecuteInternal(request, requestName, false);
    }

    /// <summary>
    /// Same as ExecuteRequest, except that forceUseExistingProxy is set to true when the handler is
    /// called.
    /// </summary>
    protected void ExecuteAsyncEndRequest(Action<T> request, [CallerMemberName] string requestName = null)
    {
      ExecuteInternal(request, requestName, true);
    }

    private void ExecuteInternal(Action<T> request, string requestName, bool forceUseExistingProxy)
    {
      EnsureNotDisposed();

      try
      {
        OnlineLogger.Write($"{requestName}() => (Target {Target.BaseAddress})");
        InvocationHandler.ExecuteRequest(request, requestName, forceUseExistingProxy);
      }
      catch (Exception e)
      {
        OnlineLogger.WriteException(e);
        // A non-null translated exception replaces the original. Otherwise the bare throw rethrows
        // the original with its stack intact.
        var faultException = ExceptionHandler.Handle(e, Target);
        if (faultException != null)
        {
          throw faultException;
        }
        throw;
      }
    }

    protected TResponse ExecuteRequest<TResponse>([NotNull] Func<T, TResponse> request, [CallerMemberName] string requestName = null)
    {
      return ExecuteInternal(request, requestName, false);
    }

    protected TResponse ExecuteAsyncEndRequest<TResponse>([NotNull] Func<T, TResponse> request, [CallerMemberName] string requestName = null)
    {
      return ExecuteInternal(request, requestName, true);
    }

    private TResponse ExecuteInternal<TResponse>(Func<T, TResponse> request, string requestName, bool forceUseExistingProxy)
    {
      EnsureNotDisposed();

      try
      {
        OnlineLogger.Write($"{requestName}() => (Target {Target.BaseAddress})");
        return InvocationHandler.ExecuteRequest(request, requestName, forceUseExistingProxy);
      }
      catch (Exception e)
      {
        // Unlike the void overload, this one does not log endpoint-not-found or timeout failures.
        // Any other exception is logged as a warning.
        if (!(e is EndpointNotFoundException || e is TimeoutException))
        {
          OnlineLogger.WriteWarning(e.ToString());
        }
        var faultException = ExceptionHandler.Handle(e, Target);
        if (faultException != null)
        {
          throw faultException;
        }
        throw;
      }
    }

    protected virtual ProxySettings GetProxySettings()
    {
      return ProxySettings.Default();
    }

    protected void OnInvocationCompleted(IAsyncResult asyncResult)
    {
      // Completions whose AsyncState is not an AsyncStateInternal are ignored.
      var callback = asyncResult.AsyncState as AsyncStateInternal;
      if (callback != null)
      {
        callback.InvokeOriginalCallback(asyncResult);
      }
    }
  }
}
