/*
 * Specialises the request facade for duplex services by giving the proxy factory a callback source
 * and giving proxies one-minute send and receive timeouts. Request execution, logging and disposal
 * come from the base class.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
  public abstract class DuplexFacadeBase<TService, TCallback> : FacadeBase<TService>
    where TService : class
    where TCallback: class
  {
    /// <summary>
    /// Passed to the proxy factory as a delegate rather than called here, so the factory decides
    /// when to obtain the callback object.
    /// </summary>
    protected abstract TCallback GetCallbackInstance();

    protected DuplexFacadeBase()
      : this("localhost", null)
    {
    }

    protected DuplexFacadeBase(string targetAddress)
      : this(targetAddress, null)
    {
    }

    /// <summary>
    /// Wraps the bare address in a DeviceInfo, so every overload reaches the base constructor and
    /// its null check.
    /// </summary>
    protected DuplexFacadeBase(string targetAddress, ICredentialProvider credentialProvider)
      : this(new DeviceInfo {BaseAddress = targetAddress}, credentialProvider)
    {
    }

    protected DuplexFacadeBase(DeviceInfo deviceInfo)
      : this(deviceInfo, null)
    {
    }

    protected DuplexFacadeBase([NotNull] DeviceInfo deviceInfo, ICredentialProvider credentialProvider)
      : base(deviceInfo, credentialProvider)
    {
    }

    ~DuplexFacadeBase()
    {
      Dispose(false);
    }

    protected override IInvocationHandler<TService> CreateInvocationHandler()
    {
      var factory = new DuplexProxyFactory<TService>(Target, GetEndPointName(), GetProxySettings(), GetCallbackInstance);
      factory.ProxyCreated += OnProxyCreated;
      return new InvocationHandler<TService>(new ProxyCache<TService>(factory, CredentialProvider), IsLocalHost);
    }

    protected override ProxySettings GetProxySettings()
    {
      var settings = ProxySettings.Default();
      // TimeSpan(0, 1, 0) means zero hours, one minute and zero seconds.
      settings.ReceiveTimeout = new TimeSpan(0, 1, 0);
      settings.SendTimeout = new TimeSpan(0, 1, 0);
      return settings;
    }
  }
}
