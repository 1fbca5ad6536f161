/*
 * Builds a controller connection for a host by trying two independent routes and wraps whatever
 * succeeded in a ConnectorProxy. One route is a VRC connector created on a background task with a
 * time limit. The other is a service-host connector assembled from the facades of the injected
 * facade factory. CreateConnector drives both attempts, turns their exceptions into log warnings
 * or user messages, and then either returns a proxy or throws ConnectionNotPossibleException,
 * depending on which parts exist. CreateServiceHost first probes the controller with a file call
 * so that credential failures surface before any other facade is built.
 */
using Syritia.Components;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Programming.Online.Connection.ServiceHost;
using LanviTix.Programming.Online.Connection.VRC;
using TelveVo.Create3D;
using BelneVel.OnlineServicesFacade;
using System;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using BelneVel.Krl2.Annotations;
using LanviTix.Programming.Online.Properties;
using BelneVel.Online;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.ExceptionHandling;
using LanviTix.ProgrammingCore.Online;

namespace LanviTix.Programming.Online.Connection
{
  /// <summary>
  /// Factory that is responsible to create connections for VR controller.
  /// </summary>
  [Export(typeof(IConnectorFactory))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class ConnectorFactory : IConnectorFactory, IDisposable
  {
    #region Fields

    /// <summary>
    /// May be null because the import allows a default; it is handed to every VrcConnector and used
    /// to look up IOnlineDevices for the service host.
    /// </summary>
    private readonly ISyritiaComponentFramework componentFramework;
    private readonly IFacadeFactory facadeFactory;
    private readonly IRrs2Wrapper rrs2Wrapper;
    private readonly ILogger logger = LoggerFactory.GetLogger<ConnectorFactory>();
    private bool disposed;

    #endregion

    #region Constructors

    [ImportingConstructor]
    public ConnectorFactory([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework, IFacadeFactory facadeFactory,[NotNull] IRrs2Wrapper rrs2Wrapper)
    {
      this.componentFramework = componentFramework;
      this.facadeFactory = facadeFactory ?? throw new ArgumentNullException(nameof(facadeFactory));
      this.rrs2Wrapper = rrs2Wrapper ?? throw new ArgumentNullException(nameof(rrs2Wrapper));
    }

    #endregion

    #region Methods

    [NotNull]
    public IControllerConnector CreateConnector(string hostName, ISimComponent simComponent)
    {
      VrcConnector vrcConnector = null;
      ServiceHostConnector serviceHost = null;
      if (string.IsNullOrEmpty(hostName))
      {
        throw new ArgumentException(nameof(hostName));
      }

      // Set only by the retry after invalid credentials; when it is non-null it is returned
      // unchanged.
      IControllerConnector proxy = null;
      try
      {
        // A failure here is only logged and leaves vrcConnector null, so the service host is still
        // attempted.
        vrcConnector = CreateVrc(hostName.GetHostName());
      }
      catch (ControllerSimulationException ex)
      {
        logger.Warn(ex.Message, MessageLevel.Warning);
      }
      finally
      {
        try
        {
          // Because this runs in finally, the service-host attempt happens whether or not the VRC
          // attempt failed.
          serviceHost = CreateServiceHost(hostName);
        }
        catch (ControllerSimulationException ex)
        {
          logger.Warn(ex.Message, MessageLevel.Warning);
        }
        catch (NoCredentialsAvailableException)
        {
          // The user cancelled credential entry, so serviceHost stays null and the method ends
          // with ConnectionNotPossibleException with the reset flag set.
          IoC.Get<IMessageService>().AppendMessage(Resources.ConnectionCancelledByUser, MessageLevel.Warning);
        }
        catch (InvalidCredentialsException)
        {
          IoC.Get<IMessageService>().AppendMessage(Resources.CredentialsWrong, MessageLevel.Warning);
          // Wrong credentials restart the whole connection, including the VRC attempt, and that
          // result is returned as is; the connectors from this attempt are discarded.
          proxy = CreateConnector(hostName, simComponent);
        }
        catch (OnlineServiceFaultException)
        {
        }
      }

      if (proxy != null)
      {
        return proxy;
      }

      if (serviceHost == null)
      {
        // No service host could be built: the login was cancelled, fault code 107 was raised, or
        // construction threw.
        throw new ConnectionNotPossibleException(hostName, true);
      }

      //no service host connection and no VRC manager connection => controller not available
      if (!serviceHost.IsServiceHostAvailable(30) && vrcConnector == null)
      {
        throw new ConnectionNotPossibleException(hostName, false);
      }

      // Reached when the service host reports available or a VRC connector exists. The
      // availability check runs first, so it is made even when a VRC connector was created.
      // vrcConnector may be null here.
      return new ConnectorProxy(vrcConnector, serviceHost, simComponent.GetRobot());
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private ServiceHostConnector CreateServiceHost(string onlineAddress)
    {
      IFileHandlingFacade file = null;
      ServiceHostConnector serviceHost = null;
      bool noCredentialsAvailableException = false;
      try
      {
        file = facadeFactory.FileHandlingFacade(onlineAddress.GetIpAddress());
        // The result is ignored; the call forces a round trip so that missing or wrong credentials
        // and service faults are thrown here, before the other facades are created.
        file.FileExists("NotExitingDirectoryAndSomeRandomText");
      }
      catch (Exception exception)
      {
        // Credential errors are rethrown for CreateConnector to report; the flag stops the finally
        // block from building a connector.
        if (exception is NoCredentialsAvailableException || exception is InvalidCredentialsException)
        {
          noCredentialsAvailableException = true;
          throw;
        }
        else if (exception is OnlineServiceFaultException faultException && faultException.Error.Code == 107)
        {
          // Fault code 107 is shown to the user and rethrown. CreateConnector swallows it, which
          // ends in ConnectionNotPossibleException with the reset flag set.
          noCredentialsAvailableException = true;
          logger.Warn(faultException.Error.Message);
          IoC.Get<IMessageService>().AppendMessage(faultException.Error.Message, MessageLevel.Warning);
          throw;
        }
      }
      finally
      {
        // If the probe failed in any other way, or succeeded, the connector is still built,
        // reusing the file facade when the probe created it.
        if (!noCredentialsAvailableException)
        {
          try
          {
            file = file ?? facadeFactory.FileHandlingFacade(onlineAddress.GetIpAddress());
            var onlineDevices = componentFramework.GetService<IOnlineDevices>();
            var runtime = facadeFactory.ControllerRuntime(onlineAddress.GetIpAddress());
            var watcher = facadeFactory.VariableWatcher(onlineAddress.GetIpAddress());
            var dataAccess = facadeFactory.DataAccessFacade(onlineAddress.GetIpAddress());
            var dialog = facadeFactory.RuntimeMessageWindowFacade(onlineAddress.GetIpAddress());
            var userAccess = facadeFactory.UserAccessFacade(onlineAddress.GetIpAddress());
            serviceHost = new ServiceHostConnector(onlineAddress, onlineDevices, runtime, watcher, file, dataAccess, dialog, userAccess);
            logger.Info("Successfully generated ServiceHost connector for controller " + onlineAddress);
          }
          catch (Exception)
          {
          }
        }
      }

      // Null when construction threw, which CreateConnector turns into
      // ConnectionNotPossibleException.
      return serviceHost;
    }

    public VrcConnector CreateVrc(string target)
    {
      // CreateVrcConnectorFailSave catches every exception, so the task cannot fault and failure
      // arrives as a null result.
      Task<VrcConnector> task = Task.Run(() => CreateVrcConnectorFailSave(target));
      //wait for creation, synchronized
      if (!task.Wait(4000))
      {
        // On timeout the task keeps running, and any connector it creates later is discarded.
        throw new ControllerSimulationException("Timeout while creating VrcManagerWrapper instance for " + target);
      }

      if (task.Result == null)
      {
        throw new ControllerSimulationException("Unable to create VrcManagerWrapper instance for " + target);
      }

      return task.Result;
    }

    private VrcConnector CreateVrcConnectorFailSave(string target)
    {
      try
      {
        logger.Info("Start create VrcManagerWrapper instance for " + target);
        var vrcConnector = new VrcConnector(target, componentFramework,rrs2Wrapper);
        logger.Info("Successfully generated VRC connection instance for controller " + target);
        return vrcConnector;
      }
      catch (Exception ex)
      {
        // Null is returned instead of throwing, so CreateVrc can report the failure as a
        // ControllerSimulationException.
        logger.Info("Unable to create VrcManagerWrapper instance for " + target + ": " + ex.Message);
        return null;
      }
    }

    /// <summary>
    /// Dispose methode
    /// </summary>
    /// <param name="disposing">Determines if disposing or managed resources should be disposed. True to dispose managed resources, otherwise false.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only marks the instance disposed; none of the injected dependencies are released here.
      if (!this.disposed)
      {
        if (disposing)
        {
          this.disposed = true;
        }
      }
    }

    #endregion
  }
}
