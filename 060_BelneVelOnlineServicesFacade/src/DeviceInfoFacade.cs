using System;

using JetBrains.Annotations;

using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
  /// <summary>
  /// Available services of the robot manager for reading and writing device and project properties.
  /// </summary>
  public class DeviceInfoFacade : FacadeBase<IAsyncDeviceInfoService>, IDeviceInfoFacade, IDisposable
  {
    #region Fields

    /// <summary>
    /// Both timeouts are applied only through GetProxySettings when the channel is created; they
    /// cannot change after construction.
    /// </summary>
    private readonly TimeSpan openTimeOut;
    private readonly TimeSpan sendTimeOut;

    #endregion
    #region Consts

    private const string DeviceInfoEndPointName = "DeviceInfo";

    #endregion
    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade"/> class.
    /// </summary>
    public DeviceInfoFacade()
      : this(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5), new DeviceInfo
      {
        BaseAddress = "localhost"
      })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade"/> class.
    /// </summary>
    /// <param name="openTimeOut">The open time out.</param>
    /// <param name="sendTimeOut">The send time out.</param>
    public DeviceInfoFacade(TimeSpan openTimeOut, TimeSpan sendTimeOut)
      : this(openTimeOut, sendTimeOut, new DeviceInfo { BaseAddress = "localhost" })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade"/> class.
    /// </summary>
    /// <param name="target">The target product.</param>
    public DeviceInfoFacade(DeviceInfo target)
      : this(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5), target, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade" /> class.
    /// </summary>
    /// <param name="targetAddress">The target address.</param>
    /// <param name="credentialProvider">The credential provider.</param>
    public DeviceInfoFacade(string targetAddress, ICredentialProvider credentialProvider)
      : this(new DeviceInfo { BaseAddress = targetAddress }, credentialProvider)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade"/> class.
    /// </summary>
    /// <param name="target">The target product.</param>
    /// <param name="credentialProvider">The credential provider.</param>
    public DeviceInfoFacade(DeviceInfo target, ICredentialProvider credentialProvider)
      : this(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5), target, credentialProvider)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade" /> class.
    /// </summary>
    /// <param name="openTimeOut">The open time out.</param>
    /// <param name="sendTimeOut">The send time out.</param>
    /// <param name="target">The target product.</param>
    public DeviceInfoFacade(TimeSpan openTimeOut, TimeSpan sendTimeOut, DeviceInfo target)
      : this(openTimeOut, sendTimeOut, target, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceInfoFacade" /> class using the credentials specified while connecting.
    /// </summary>
    /// <param name="openTimeOut">The open time out.</param>
    /// <param name="sendTimeOut">The send time out.</param>
    /// <param name="target">The target product.</param>
    /// <param name="credentialProvider">The credential provider.</param>
    public DeviceInfoFacade(TimeSpan openTimeOut, TimeSpan sendTimeOut, DeviceInfo target, ICredentialProvider credentialProvider)
      : base(target, credentialProvider)
    {
      this.openTimeOut = openTimeOut;
      this.sendTimeOut = sendTimeOut;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="DeviceInfoFacade"/> class.
    /// </summary>
    ~DeviceInfoFacade()
    {
      // Runs only when the instance was not disposed explicitly; false tells Dispose to release
      // unmanaged state only.
      Dispose(false);
    }

    #region AsyncInterface
    #region GetDeviceInfo

    /// <summary>
    /// Retrieves information about the device on which a service runs.
    /// </summary>
    /// <param name="userCallback">An optional <see cref="T:System.AsyncCallback"/> delegate to reference the method to invoke
    /// when the operation is complete</param>
    /// <param name="asyncState">A user-supplied object that distinguishes this beginning invocation request from other requests</param>
    /// <returns>R all IAsyncResult that references the beginning request (including the optional user callback and state that were passed).</returns>
    /// <remarks>If you specify a userCallback method, it is called when BeginGetDeviceInfo returns. If you do not specify userCallback, call EndGetDeviceInfo.</remarks>
    public IAsyncResult BeginGetDeviceInfo(AsyncCallback userCallback, object asyncState)
    {
      // With a callback, the reply is routed through OnInvocationCompleted, which receives the
      // user callback and state in an AsyncStateInternal; without one, the caller's state is
      // passed straight through and the caller must call EndGetDeviceInfo itself.
      return new AsyncResultInternal(
        userCallback != null
        ? ExecuteRequest(p => p.BeginGetDeviceInfo(OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, null)),
                         "GetDeviceInfo")

        : ExecuteRequest(p => p.BeginGetDeviceInfo(null, asyncState),
                         "GetDeviceInfo"),
        null);
    }

    /// <summary>
    /// Ends a pending asynchronous operation initiates by the BeginGetDeviceInfo()
    /// method.
    /// </summary>
    /// <param name="asyncResult">An <see cref="T:System.IAsyncResult"/> which references the pending
    /// request for information.</param>
    /// <returns>Returns the <see cref="FullDeviceInfo"/> object.</returns>
    /// <remarks>The asyncResult object returned by a call to BeginGetDeviceInfo must be passed to EndGetDeviceInfo.</remarks>
    /// <exception cref="ArgumentException">asyncResult was not created by an overload of BeginGetDeviceInfo.</exception>
    public FullDeviceInfo EndGetDeviceInfo(IAsyncResult asyncResult)
    {
      // Only results produced by this class's Begin methods carry the OriginalResult needed by the
      // service proxy; anything else is rejected.
      AsyncResultInternal resultWrapper = asyncResult as AsyncResultInternal;

      if (resultWrapper == null)
      {
        throw new ArgumentException("asyncResult");
      }

      try
      {
        var deviceInfo = ExecuteAsyncEndRequest(p => p.EndGetDeviceInfo(resultWrapper.OriginalResult),
                                           "GetDeviceInfo").DeviceInfo;

        if (deviceInfo == null)
        {
          return null;
        }

        // The address the device reports about itself is replaced by the one used to reach it, so
        // later requests built from this object go to the same endpoint.
        deviceInfo.BaseAddress = Target.BaseAddress;

        return deviceInfo;
      }
      finally
      {
        // Any disposable Tag is released even when the end call throws, so a failed call still
        // frees its state.
        var disposable = resultWrapper.Tag as IDisposable;

        if (null != disposable)
          disposable.Dispose();
      }
    }
    #endregion
    #region GetProjects

    /// <summary>
    /// Retrieves project information about all projects on the device.
    /// </summary>
    /// <returns><see cref="DeviceProjects"/> object array of available projects.</returns>
    /// <remarks>The state of the projects is what was learned at the last scan (of the installed drivers and safeties).</remarks>
    public DeviceProjects GetProjects()
    {
      // Older firmware lacks GetProjects; its package-state list is wrapped into the same
      // DeviceProjects type, so callers see one result shape.
      return IsLegacyVersion(Target) ?
          new DeviceProjects(ExecuteRequest(p => p.GetPackageStates(), "GetProjects"), Target)
          : new DeviceProjects(ExecuteRequest(p => p.GetProjects(), "GetProjects"), Target);
    }

    /// <summary>
    /// Starts an asynchronous call to retrieve all projects on the device.
    /// </summary>
    /// <param name="userCallback">An optional <see cref="T:System.AsyncCallback"/> delegate to reference the method to invoke
    /// when the operation is complete</param>
    /// <param name="asyncState">A user-supplied object that distinguishes this beginning invocation request from other requests</param>
    /// <returns>R all IAsyncResult that references the beginning request (including the optional user callback and state that were passed).</returns>
    /// <remarks>If you specify a userCallback method, it is called when BeginGetProjects returns. If you do not specify userCallback, call EndGetProjects.</remarks>
    public IAsyncResult BeginGetProjects(AsyncCallback userCallback, object asyncState)
    {
      // The legacy choice is taken from Target here and again in EndGetProjects; if Target changed
      // between the two calls, the End call would not match the Begin call.
      var result = IsLegacyVersion(Target) ?
          (userCallback != null
            ? ExecuteRequest(p => p.BeginGetPackageStates(OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, null)),
            "GetProjects")
            : ExecuteRequest(p => p.BeginGetPackageStates(null, asyncState),
            "GetProjects"))
        : (userCallback != null
            ? ExecuteRequest(p => p.BeginGetProjects(OnInvocationCompleted, new AsyncStateInternal(userCallback, asyncState, null)),
            "GetProjects")
            : ExecuteRequest(p => p.BeginGetProjects(null, asyncState), "GetProjects"));

      return new AsyncResultInternal(result, null);
    }

    /// <summary>
    /// Ends a pending asynchronous operation initiates by the BeginGetProjects()
    /// method.
    /// </summary>
    /// <param name="result">An <see cref="T:System.IAsyncResult"/> which references the pending
    /// request for project information.</param>
    /// <returns> <see cref="ProjectInfo"/> object array of available projects.</returns>
    /// <remarks>The state of the projects is what was learned at the last scan (of the installed drivers and safeties).</remarks>
    /// <exception cref="System.ArgumentException">result was not created by an overload of BeginGetProjects.</exception>
    public DeviceProjects EndGetProjects(IAsyncResult result)
    {
      AsyncResultInternal resultWrapper = result as AsyncResultInternal;

      if (resultWrapper == null)
      {
        throw new ArgumentException("result");
      }

      try
      {
        // Must pick the same legacy or current operation as BeginGetProjects, since the original
        // result belongs to that operation.
        return IsLegacyVersion(Target) ?
          new DeviceProjects(ExecuteAsyncEndRequest(p => p.EndGetPackageStates(resultWrapper.OriginalResult),
                                             "GetProjects"), Target)
                                  : new DeviceProjects(ExecuteAsyncEndRequest(p => p.EndGetProjects(resultWrapper.OriginalResult),
                                             "GetProjects"), Target);
      }
      finally
      {
        var disposable = resultWrapper.Tag as IDisposable;

        if (null != disposable)
          disposable.Dispose();
      }
    }
    #endregion

    #endregion
    #region SyncInterface

    /// <summary>
    /// Retrieves device information using the specified timeouts for the send and receive operations.
    /// </summary>
    /// <returns>Returns the <see cref="FullDeviceInfo"/> object.</returns>
    public FullDeviceInfo GetDeviceInfo()
    {
      var deviceInfo = ExecuteRequest(p => p.GetDeviceInfo(), "GetDeviceInfo").DeviceInfo;

      if (deviceInfo != null)
      {
        deviceInfo.BaseAddress = Target.BaseAddress;
      }

      return deviceInfo;
    }

    /// <summary>
    /// Sets the robot information.
    /// </summary>
    /// <param name="info">The robot information.</param>
    public void SetDeviceInfo(FullDeviceInfo info)
    {
      // Cell properties are sent only when the info has a cell id; a null entry leaves the cell
      // unchanged.
      CellProperties cellProps = null;

      if (!string.IsNullOrEmpty(info.CellId))
      {
        cellProps = new CellProperties
        {
          Id = info.CellId,
          Name = info.CellName,
          Description = info.CellDescription
        };
      }


      KinematicProperties kinematicProp = null;

      // An empty kinematic name means kinematics are not sent. Unlike the five-argument overload,
      // the cell is tested by id rather than name.
      if (!string.IsNullOrEmpty(info.Name))
      {
        kinematicProp = new KinematicProperties
        {
          Name = info.Name,
          Description = info.Description,
          RestoreData = false
        };
      }

      SetDeviceInfo(null, kinematicProp, cellProps);
    }

    /// <summary>
    /// Sets the name and description of the kinematics.
    /// </summary>
    /// <param name="name">The new name.</param>
    /// <param name="description">The new description.</param>
    public void SetDeviceInfo(string name, string description)
    {
      KinematicProperties kinematicProp = new KinematicProperties
      {
        Name = name,
        Description = description,
        RestoreData = false
      };

      SetDeviceInfo(null, kinematicProp, null);
    }

    /// <summary>
    /// Sets the name and description of the kinematics and the cell.
    /// </summary>
    /// <param name="cellId">The cell unique identifier.</param>
    /// <param name="cellName">Name of the cell.</param>
    /// <param name="cellDescription">The cell description.</param>
    /// <param name="name">The new name.</param>
    /// <param name="description">The new description.</param>
    public void SetDeviceInfo(string cellId, string cellName, string cellDescription, string name, string description)
    {
      CellProperties cellProps = null;

      // Here the cell is included based on its name, so a cell id with an empty name is dropped.
      if (!string.IsNullOrEmpty(cellName))
      {
        cellProps = new CellProperties
        {
          Id = cellId,
          Name = cellName,
          Description = cellDescription
        };
      }

      KinematicProperties kinematicProp = null;

      if (!string.IsNullOrEmpty(name))
      {
        kinematicProp = new KinematicProperties
        {
          Name = name,
          Description = description,
          RestoreData = false
        };
      }

      SetDeviceInfo(null, kinematicProp, cellProps);
    }

    /// <summary>
    /// Sets the device information.
    /// </summary>
    /// <param name="controllerProperties">The controller properties.</param>
    /// <param name="kinematicProperties">The kinematic properties.</param>
    /// <param name="cellProperties">The cell properties.</param>
    public void SetDeviceInfo(ControllerProperties controllerProperties, KinematicProperties kinematicProperties, CellProperties cellProperties)
    {
      // Kinematics is always a one-element array, even when kinematicProperties is null; the
      // server receives that null entry.
      RequestSetDeviceProperties request = new RequestSetDeviceProperties
      {
        Cell = cellProperties,
        Controller = controllerProperties,
        Kinematics = new[]
        {
          kinematicProperties
        }
      };

      ExecuteRequest(p => p.SetDeviceProperties(request), "SetDeviceInfo");
    }

    #endregion
    #region Internals

    protected override ProxySettings GetProxySettings()
    {

      var proxy = ProxySettings.Default();
      // Reliable sessions are enabled for this endpoint in addition to the default proxy settings.
      proxy.ReliableSessionEnabled = true;
      proxy.OpenTimeout = openTimeOut;
      proxy.SendTimeout = sendTimeOut;

      return proxy;
    }

    protected override string GetEndPointName()
    {
      return DeviceInfoEndPointName;
    }

    /// <summary>
    /// Decides whether a device needs the older package-state operations. A null device counts as
    /// legacy; localhost never does.
    /// </summary>
    internal static bool IsLegacyVersion(DeviceInfo deviceInfo)
    {
      if (deviceInfo == null)
      {
        return true;
      }

      if (string.Equals(deviceInfo.BaseAddress, "localhost", StringComparison.InvariantCultureIgnoreCase))
        return false;

      FullDeviceInfo fullDeviceInfo = deviceInfo as FullDeviceInfo;

      // We do not have full version to compare - so that means its SRC
      if (fullDeviceInfo?.Version == null)
        return true;

      // The firmware version string is parsed, not the Version property checked above; if parsing
      // fails, the decision falls to the type test.
      BelneVel.Contracts.Version version = BelneVel.Contracts.Version.ExtendedParse(fullDeviceInfo.FirmwareVersion, out _);

      // Firmware 8.2.50 or later is current: 8.2.49 is not, while 8.3.0 and 9.0.0 are.
      if (version != null && (version.Major > 8 || version.Major == 8 && (version.Minor > 2 || version.Minor == 2 && version.Revision >= 50)))
      {
        return false;
      }

      // Older or unparsable firmware is still treated as current when the type ends in " SR",
      // case-sensitive and with the leading space; a null type counts as legacy.
      return fullDeviceInfo.Type == null || !fullDeviceInfo.Type.EndsWith(" SR");
    }
    #endregion
  }
}
