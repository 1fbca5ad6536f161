/*
 * Connects the application to an external COM parameter component, keeps that session's COM
 * objects and project data, and serves device descriptions and host settings back to it.
 * SafeGridMediatorImpl.Connect creates the COM parameter object, inside an activation context when
 * a manifest sits next to the entry assembly. It asks that object for a data object and cookie and
 * stores them with InitSession; save, import, export and param-file calls then go through that
 * data object. SafeGridAdapterImpl is registered under a ProgId so COM clients can create it, and
 * its getters read the global session state. SafeGridAdapterState owns the COM references and
 * releases them explicitly, and SdioDevicesLandaliaImpl maps indices and location IDs onto the
 * session's safe devices.
 */
using LANDALIA_SDIODataLib;
using LANDALIA_SDIOParamLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace BelneVel.SafetyConfig.Common.SafeGridAdaptation
{
  using MockUpAttribute = CoreUtil.Attributes.UseAsMockUpAttribute;
  using Trace = SCHelpers.Trace;

  /// <summary>
  /// Drives the base class's SessionState through the COM parameter and data objects; Connect has
  /// to succeed before the other operations pass their active-session checks.
  /// </summary>
  public class SafeGridMediatorImpl : SafeGridMediatorBase
  {
    /// <summary>
    /// COM parameter object created in Connect. The same reference goes to InitSession, and
    /// Disconnect releases it and sets it to null so a second Disconnect does nothing.
    /// </summary>
    private SDIOParam sdioParam;

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public override void Connect()
    {
      Trace.WriteLine(TraceEventType.Verbose, "LANDALIA SAFEGRID connection start...");

      // Checked before any COM work because the lambda reads SessionState.ProjectDir and the
      // result is stored into SessionState afterwards.
      AssertExistingSession(true);

      // Declared outside the try so the COM catch block can still ask this manager for error info
      // when the failure happened before InitSession.
      ISDIOManager sdioManager = null;

      try
      {
        SDIODataObj sdioDataObj = null;
        // Passed by ref so GetSDIOData can change it; the value it returns is not read afterwards.
        SDIO_ACCESS_RIGHTS userRights = SDIO_ACCESS_RIGHTS.SDIO_AR_FULL; // Rights can be limited on establishing a SAFEGRID session.
        // Filled by GetSDIOData and kept by InitSession; SyncWithBusNav and ImportParamFile both
        // pass it back to the component.
        uint cookie = 0;

        // Create an activation context that the VSTO designer assembly gets side-by-side loaded.
        Action innerFunc = new Action(() =>
        {
          // In this block SafetyConfig's assembly and the FieldBus designer assembly are loaded via side-by-side assemblys.
          // Take care when accessing member types that reference assemblies.
          // If possible use only simple types from System and System.Collections until this block was closed.

          sdioParam = new SDIOParamClass();
          sdioManager = (ISDIOManager)sdioParam;
          // The lambda assigns the captured locals, so the data object and cookie are visible
          // after the action returns, whichever branch below runs it.
          sdioManager.GetSDIOData(SessionState.ProjectDir, ref userRights, out sdioDataObj, out cookie);
        });

        string manifestPath = GetManifestFilePath();

        // An empty path means no manifest was found, so the call runs in the current context
        // instead of a custom activation context.
        if (string.IsNullOrEmpty(manifestPath))
        {
          innerFunc();
        }
        else
        {
          ActivationContextImpl.InvokeInConext(manifestPath, innerFunc);
        }

        // A null data object without a COM exception is turned into a SafetyConfigException. The
        // general catch below traces it and wraps it as InitFailed.
        if (sdioDataObj == null)
        {
          T_SDIO_ERROR_INFO details;
          sdioManager.GetSDIOErrorInfo(out details);

          throw new SafetyConfigException("GetSDIOData returned <null>!");
        }

        // After this, the state's SdioDataObj is non-null, so IsActive becomes true and
        // AssertActiveSession callers can proceed.
        SessionState.InitSession(sdioParam, sdioDataObj, cookie);

        ((ISDIOData)sdioDataObj).SyncWithBusNav(cookie);

        Trace.WriteLine(TraceEventType.Verbose, "LANDALIA SAFEGRID connection established...");

        // For a 4-byte revision 0x01020304, GetBytes on a little-endian machine gives 04 03 02 01.
        // Reversing puts the most significant byte first (01 02 03 04) for the hex trace.
        byte[] revisionBytes = BitConverter.GetBytes(SessionState.SdioDevices.Devices[0].Description.Revision);
        Array.Reverse(revisionBytes);

        Trace.WriteLine(TraceEventType.Verbose, "Loaded SafePLC device description revision 0x{0}.", 
          SCHelpers.ConvertToHexString(revisionBytes));
      }
      catch (COMException ex)
      {
        // Any unexpected exception while reading error info is replaced by InitFailed that carries
        // the original COM exception, not the secondary one.
        try
        {
          T_SDIO_ERROR_INFO details;
          
          // Prefers the manager stored in the session, set by InitSession, and falls back to the
          // local one. If neither exists, the COM call failed before the cast, so no error info
          // can be read.
          if (SessionState.SdioManager != null)
          {
            SessionState.SdioManager.GetSDIOErrorInfo(out details);
          }
          else if (sdioManager != null)
          {
            sdioManager.GetSDIOErrorInfo(out details);
          }
          else
          {
            throw new SafetyConfigException(SafetyConfigExceptionType.InitFailed, ex);
          }

          if (!string.IsNullOrEmpty(details.pszErrorText))
          {
            // A corrupt project becomes ProjectSafetyViolation instead of InitFailed. The sibling
            // catch (Exception) clause below never sees exceptions thrown inside this catch block,
            // so it leaves Connect unchanged.
            if (details.zErrorType == SDIOERRORTYPE.SDIOERRORTYPE_PROJECTCORRUPT)
            {
              Trace.WriteLine(TraceEventType.Error, "Worksheet CRC not valid!");
              
              throw new SafetyConfigException(SafetyConfigExceptionType.ProjectSafetyViolation);
            }
            else
            {
              Trace.WriteLine(TraceEventType.Error, "SAFEGRID error [{0}]: {1} ({2})", 
                details.zErrorType.ToString(), details.pszErrorText, details.lAddInfo);
            }
          }

          // A still-null data object in the session means InitSession was never reached, so
          // GetSDIOData itself failed.
          if (SessionState.SdioDataObj == null)
          {
            Trace.WriteLine(TraceEventType.Error,
              "GetSDIOData on SAFEGRID failed! Possible reasons: SDIOAdapter not COM-registered or " +
              "wrong Adapter-ProgId in ini-file.");
          }

          throw new SafetyConfigException(SafetyConfigExceptionType.InitFailed, ex);
        }
        catch (SafetyConfigException)
        {
          // Keeps ProjectSafetyViolation and InitFailed from being wrapped a second time by the
          // clause that follows.
          throw;
        }
        catch (Exception)
        {
          throw new SafetyConfigException(SafetyConfigExceptionType.InitFailed, ex);
        }
      }
      catch (Exception ex)
      {
        // Handles everything that is not a COMException, including the null-data exception thrown
        // above.
        Trace.WriteLine(TraceEventType.Information, "LANDALIA SAFEGRID connection attempt failed!");
        Trace.WriteException(ex, true);

        throw new SafetyConfigException(SafetyConfigExceptionType.InitFailed, ex);
      }
    }

    public override void CreateSdioParamFile(string filePath)
    {
      if (filePath == null) throw new ArgumentNullException("filePath");
      if (filePath.Length == 0) throw new ArgumentException("Argument 'fileName' must not be empty!");

      AssertActiveSession();

      // Creating and then deleting the file makes missing directories or lacking write access fail
      // here, before the component is called. Any existing file at the path is removed, so the
      // component writes a fresh one.
      if (!File.Exists(filePath))
      {
        using (File.Create(filePath))
        { }
      }

      File.Delete(filePath);

      ((ISDIOData)SessionState.SdioDataObj).CreateSDIOParamFile(Path.GetFullPath(filePath));
    }

    public override void Disconnect()
    {
      // It's essential for this implementation to call unmanaged COM release.
      // If we would rely on the CLR's garbage collector we would hold a link to SDIOParamAdapter that can't be unloaded
      // resulting in an exception when e.g. reinstalling the SDIOParamAdapter.
      if (sdioParam != null)
      {
        Marshal.FinalReleaseComObject(sdioParam);
        sdioParam = null;
      }
    }

    public override void ExportParameters(int groupIndex, uint safetyId, string filePath)
    {
      // An empty path is reported as ArgumentNullException here as well.
      if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");

      AssertActiveSession();

      ((ISDIOData)SessionState.SdioDataObj).ExportParamFile(safetyId, groupIndex, filePath);
    }

    /// <summary>
    /// The data object and cookie come from GlobalSessionState, and the cookie is the one stored by
    /// InitSession during Connect.
    /// </summary>
    public override void ImportParameterFile(int groupIndex, uint safetyId, string fileName)
    {
      if (fileName == null) throw new ArgumentNullException("fileName");
      if (fileName.Length == 0) throw new ArgumentException("Argument 'fileName' must not be empty!");

      AssertActiveSession();

      // Only the standard parameter import is implemented. Importing meta parameter is not supported.
      ((ISDIOData)GlobalSessionState.SdioDataObj).ImportParamFile(GlobalSessionState.Cookie, safetyId, groupIndex, fileName);
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public override void Save()
    {
      AssertActiveSession();

      // For a worksheet "a.ws" the backup becomes "a.ws.old" in the same project directory.
      string worksheetFileName = Path.Combine(SessionState.ProjectDir, SessionState.WorksheetFileName);
      string oldWorksheetFileName = worksheetFileName + ".old";

      // Move old file to make a save somehow transactional. 
      if (File.Exists(worksheetFileName))
      {
        // Throws before anything is moved, so a read-only worksheet leaves the files untouched.
        SCHelpers.AssertFileWriteAccess(worksheetFileName);
        // Clears an older backup so the move cannot fail on an existing target; File.Delete does
        // nothing when the file is absent.
        File.Delete(oldWorksheetFileName);
        File.Move(worksheetFileName, oldWorksheetFileName);
      }

      try
      {
        ((ISDIOData)SessionState.SdioDataObj).Save();
      }
      catch (Exception)
      {
        // Roll back rename
        if (File.Exists(oldWorksheetFileName))
        {
          // Removes whatever the failed Save may have written, then puts the backup back. If there
          // was no worksheet before, there is no backup and nothing is rolled back.
          File.Delete(worksheetFileName);
          File.Move(oldWorksheetFileName, worksheetFileName);
        }

        // A bare throw keeps the original exception and stack trace for the caller.
        throw;
      }

      // Runs only after a successful Save, so the backup exists exactly while a save is in
      // progress or failed.
      File.Delete(oldWorksheetFileName);
    }

    public override void Uninitialize()
    {
      // Releases the COM parameter object before the base class cleans up its session state.
      Disconnect();

      base.Uninitialize();
    }

    private static string GetManifestFilePath()
    {
      // GetEntryAssembly can return null, for example when the process was started from unmanaged
      // code, hence the null-conditional.
      string entryPath = Assembly.GetEntryAssembly()?.Location;

      if (!string.IsNullOrEmpty(entryPath))
      {
        string baseDir = Path.GetDirectoryName(entryPath);

        if (!string.IsNullOrEmpty(baseDir))
        {
          string tempManifestPath = Path.Combine(baseDir,
            "BelneVel.SafetyConfig.ViewModel.manifest");

          if (File.Exists(tempManifestPath))
          {
            return tempManifestPath;
          }
        }
      }

      // An empty string, not null, signals "no manifest"; Connect checks it with IsNullOrEmpty.
      return string.Empty;
    }
  }

  /// <summary>
  /// Callback object for the COM component. Getters fill out-parameters with fixed texts or with
  /// values from GlobalSessionState, and the session-backed ones throw InvalidOperationException
  /// when no suitable session exists.
  /// </summary>
  [ComVisible(true)]
  [ProgId("LANDALIA.SDIOAdapt.01")]
  [Guid("DCE39CBA-1997-44c3-8055-549CD7695138")]
  public sealed class SafeGridAdapterImpl : ISDIOParamAdapt2, ISDIOParamAdapt
  {
    /// <summary>
    /// COM creation through the ProgId needs this public parameterless constructor.
    /// </summary>
    [MockUpAttribute]
    public SafeGridAdapterImpl()
    {
    }

    /// <summary>
    /// Log entries go only to the trace at Verbose level; the location ID must be non-empty, while
    /// the additional info may be empty but not null.
    /// </summary>
    public void AddLogFileEntryMovedDevice(string pszLocID, string pszAddInfo)
    {
      if (pszLocID == null) throw new ArgumentNullException("pszLocID");
      if (pszLocID.Length == 0) throw new ArgumentException("Argument 'pszLocID' must not be empty!");
      if (pszAddInfo == null) throw new ArgumentNullException("pszAddInfo");

      // Invariant culture keeps the trace text the same regardless of the user's locale.
      string msg = string.Format(CultureInfo.InvariantCulture, "Device moved, Location ID: {0}, Additonal Info: {1}",
        pszLocID, pszAddInfo);

      Trace.WriteLine(TraceEventType.Verbose, msg);
    }

    public void AddLogFileEntryNewDevice(string pszLocID, string pszAddInfo)
    {
      if (pszLocID == null) throw new ArgumentNullException("pszLocID");
      if (pszLocID.Length == 0) throw new ArgumentException("Argument 'pszLocID' must not be empty!");
      if (pszAddInfo == null) throw new ArgumentNullException("pszAddInfo");

      string msg = string.Format(CultureInfo.InvariantCulture, "New device, Location ID: {0}, Additonal Info: {1}",
        pszLocID, pszAddInfo);

      Trace.WriteLine(TraceEventType.Verbose, msg);
    }

    public void AddLogFileEntryParametersChanged(string pszLocID)
    {
      if (pszLocID == null) throw new ArgumentNullException("pszLocID");
      if (pszLocID.Length == 0) throw new ArgumentException("Argument 'pszLocID' must not be empty!");

      string msg = string.Format(CultureInfo.InvariantCulture, "Parameters changed, Location ID: {0}", pszLocID);

      Trace.WriteLine(TraceEventType.Verbose, msg);
    }

    public void AddLogFileEntryRemovedDevice(string pszLocID, string pszAddInfo)
    {
      if (pszLocID == null) throw new ArgumentNullException("pszLocID");
      if (pszLocID.Length == 0) throw new ArgumentException("Argument 'pszLocID' must not be empty!");
      if (pszAddInfo == null) throw new ArgumentNullException("pszAddInfo");

      string msg = string.Format(CultureInfo.InvariantCulture, "Location ID: {0}, Additonal Info: {1}",
        pszLocID, pszAddInfo);

      Trace.WriteLine(TraceEventType.Verbose, msg);
    }

    /// <summary>
    /// Unlike the other log methods, both type names must be non-empty in addition to the location
    /// ID.
    /// </summary>
    public void AddLogFileEntryReplacedDevice(string pszLocID, string pszOldType, string pszNewType)
    {
      if (pszLocID == null) throw new ArgumentNullException("pszLocID");
      if (pszLocID.Length == 0) throw new ArgumentException("Argument 'pszLocID' must not be empty!");
      if (pszOldType == null) throw new ArgumentNullException("pszOldType");
      if (pszOldType.Length == 0) throw new ArgumentException("Argument 'pszOldType' must not be empty!");
      if (pszNewType == null) throw new ArgumentNullException("pszNewType");
      if (pszNewType.Length == 0) throw new ArgumentException("Argument 'pszNewType' must not be empty!");

      string msg = string.Format(CultureInfo.InvariantCulture, "Location ID: {0}, Old Type: {1}, New Type: {2}",
        pszLocID, pszOldType, pszNewType);

      Trace.WriteLine(TraceEventType.Verbose, msg);
    }

    public void AdviseCommandTarget(ISDIOParamCmd pICmdTarget)
    {
      if (pICmdTarget == null) throw new ArgumentNullException("pICmdTarget");
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetCurrentUserGroup(ref SDIO_USER_GROUPS pzCurrentUserGroup)
    {
      // Every caller is reported as the expert group, whatever the actual user.
      pzCurrentUserGroup = SDIO_USER_GROUPS.SDIO_USER_GROUPS_EXPERT;
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetFieldBusProjectName(out string pszProjectName)
    {
			pszProjectName = "SafetyConfig project";
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void GetISDIODevices(out ISDIODevices ppIDevices)
    {
      // Only an existing session is needed, not an active one, because the device list is set in
      // the state constructor, independent of InitSession.
      SafeGridMediatorBase.AssertExistingSession(false);
      ppIDevices = SafeGridMediatorBase.GlobalSessionState.SdioDevices;
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void GetISDIODevices2(out object ppIUnknownDevices)
    {
      // Unlike GetISDIODevices, this variant requires an active session, meaning Connect has
      // completed InitSession.
      SafeGridMediatorBase.AssertActiveSession();
      ppIUnknownDevices = SafeGridMediatorBase.GlobalSessionState.SdioDevices;
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetLocaleID(out uint pzLCID)
    {
      pzLCID = LanguageSupport.Instance.CurrentLanguageId;
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetPrintDefaultFont(out string pszFontName)
    {
      pszFontName = "Arial";
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetProductName(out string pszProductName)
    {
      pszProductName = "SafetyConfig";
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void GetRelLocIDsPosInfoFilename(out string pszFileName)
    {
      SafeGridMediatorBase.AssertActiveSession();
      pszFileName = SafeGridMediatorBase.GlobalSessionState.DevOrderFileName;
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void GetRelWorksheetName(out string pszFileName)
    {
      // The worksheet name is set when the state is constructed, so an existing session is enough
      // here.
      SafeGridMediatorBase.AssertExistingSession(true);
      pszFileName = SafeGridMediatorBase.GlobalSessionState.WorksheetFileName;
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void GetSafeProgProjectPath(out string pszProjectPath)
    {
      SafeGridMediatorBase.AssertActiveSession();
      pszProjectPath = SafeGridMediatorBase.GlobalSessionState.ProjectDir;
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void GetTemplatesDefaultDirectory(out string pszDefaultDir)
    {
      SafeGridMediatorBase.AssertActiveSession();
      pszDefaultDir = SafeGridMediatorBase.GlobalSessionState.ProjectDir;
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetTextForDeviceType(out string ppszDeviceType)
    {
      ppszDeviceType = "Device type";
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetTextForLocationID(out string ppszLocID)
    {
      ppszLocID = "Safety ID";
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetUserShowAdvParameterRight(out int pbShowRight)
    {
      pbShowRight = 1; // Allow usage of advanced parameters specified in SAFEGRID worksheet
    }

    [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
    public void GetWorksheetCRC(string szProjectPath, out uint pulCRC)
    {
      // The CRC is read from the session state; szProjectPath is not consulted.
      SafeGridMediatorBase.AssertExistingSession(false);
      pulCRC = SafeGridMediatorBase.GlobalSessionState.WorksheetCrc;
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void IsShowPreSyncMsg(out int pbFlag)
    {
      SafeGridMediatorBase.AssertActiveSession();
      // The bool is mapped to the integer flag the interface expects: true gives 1, false gives 0.
      pbFlag = SafeGridMediatorBase.GlobalSessionState.ShowPreSyncMsg ? 1 : 0;
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void SetShowPreSyncMsg([CoreUtil.Attributes.Range(0, 1)] int bFlag)
    {
      // Only 0 and 1 are accepted. Any other value throws ArgumentException before the session
      // check, for example 2 fails even without a session.
      if (bFlag == 1)
      {
        SafeGridMediatorBase.AssertActiveSession();
        SafeGridMediatorBase.GlobalSessionState.ShowPreSyncMsg = true;
      }
      else if (bFlag == 0)
      {
        SafeGridMediatorBase.AssertActiveSession();
        SafeGridMediatorBase.GlobalSessionState.ShowPreSyncMsg = false;
      }
      else
      {
        throw new ArgumentException("Argument 'bFlag' must be '0' or '1'.");
      }
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void SetWorksheetChanged()
    {
      SafeGridMediatorBase.AssertActiveSession();
      // Subscribers receive this adapter instance as sender.
      SafeGridMediatorBase.GlobalSessionState.RaiseWorksheetChangedEvent(this);
    }

    [CoreUtil.Attributes.Throws(typeof(InvalidOperationException))]
    public void SetWorksheetCRC(string szProjectPath, [CoreUtil.Attributes.CanBeZero] uint ulCRC)
    {
      // Only null is rejected; the path is otherwise unused, and a CRC of zero is stored like any
      // other value.
      if (szProjectPath == null) throw new ArgumentNullException("szProjectPath");

      SafeGridMediatorBase.AssertActiveSession();
      SafeGridMediatorBase.GlobalSessionState.WorksheetCrc = ulCRC;
    }

    public void UnadviseCommandTarget()
    {
    }
  }

  /// <summary>
  /// Holds the project directory, file names, worksheet CRC and device list from construction, and
  /// the COM objects and cookie from InitSession. It is active only once a non-null data object has
  /// been stored, and it releases the COM objects on Dispose or finalization.
  /// </summary>
  public sealed class SafeGridAdapterState : IDisposable
  {
    private uint cookie;
    private bool disposed;
    private SDIODataObj sdioDataObj;
    private SDIOParam sdioParamObj;

    internal SafeGridAdapterState(string projectDir, string worksheetFileName, uint worksheetCrc, string devOrderFileName,
      SafetyDevice device)
    {
      // Empty strings are reported as ArgumentNullException, the same as null.
      if (string.IsNullOrEmpty(projectDir)) throw new ArgumentNullException("projectDir");
      if (string.IsNullOrEmpty(worksheetFileName)) throw new ArgumentNullException("worksheetFileName");
			if (string.IsNullOrEmpty(devOrderFileName)) throw new ArgumentNullException("devOrderFileName");
			if (device == null) throw new ArgumentNullException("device");

      ProjectDir = projectDir;
      WorksheetFileName = worksheetFileName;
      WorksheetCrc = worksheetCrc;
      DevOrderFileName = devOrderFileName;
      // Wraps the single given device. The device collection keeps only safe devices in its safe
      // list, so that list may be empty.
      SdioDevices = new SdioDevicesLandaliaImpl(new ReadOnlyCollection<SafetyDevice>(new List<SafetyDevice>() { device }));
    }

    ~SafeGridAdapterState()
    {
      // The finalizer still releases the COM objects but skips tracing and managed cleanup.
      Dispose(false);
    }

    public event EventHandler WorksheetChangedEvent;

    public void Dispose()
    {
      Dispose(true);
      // The disposed flag already prevents double release; suppressing finalization just skips the
      // finalizer run.
      GC.SuppressFinalize(this);
    }

    public uint Cookie { get { return cookie; } }

    public string DevOrderFileName { get; private set; }

    /// <summary>
    /// True only between a successful InitSession and nothing else; Dispose does not reset the
    /// field, so a disposed state still reports active.
    /// </summary>
    public bool IsActive { get { return SdioDataObj != null; } }

    public ISDIOValues2 IValues { get; private set; }

    public string ProjectDir { get; private set; }

    public SDIODataObj SdioDataObj { get { return sdioDataObj; } }

    public SdioDevicesLandaliaImpl SdioDevices { get; private set; }

    /// <summary>
    /// Null before InitSession, or if the parameter object does not expose ISDIOManager, because of
    /// the as cast.
    /// </summary>
    public ISDIOManager SdioManager { get { return sdioParamObj as ISDIOManager; } }

    public bool ShowPreSyncMsg { get; set; }

    public uint WorksheetCrc { get; set; }

    public string WorksheetFileName { get; private set; }

    internal void InitSession(SDIOParam sdioParamImpl, SDIODataObj sdioDataObj, uint cookie)
    {
      this.sdioParamObj = sdioParamImpl;
      this.sdioDataObj = sdioDataObj;
      // This cast runs after the parameter and data objects are stored, so if it fails, those two
      // fields are already set while IValues and the cookie are not.
      this.IValues = (ISDIOValues2)sdioDataObj;
      this.cookie = cookie;
    }

    internal void RaiseWorksheetChangedEvent(object sender)
    {
      Trace.WriteLine(TraceEventType.Verbose, "WorksheetChangedEvent event raised.");
      // The null-conditional invoke makes raising safe when nothing is subscribed.
      WorksheetChangedEvent?.Invoke(sender, new EventArgs());
    }

    private void Dispose(bool disposing)
    {
      if (!disposed)
      {
        // The data object is released before the parameter object that produced it.
        if (sdioDataObj != null)
        {
          try
          {
            // It is important to release the COM object instead of only unregistering.
            // Otherwise an invoked Data Manager Worksheet Editor instance will invoke the method 
            // ISDIOParamCmd.Close after the next SafetyConfig version starts a new getting data session

            Marshal.FinalReleaseComObject(sdioDataObj);
          }
          catch (ArgumentException ex)
          {
            // FinalReleaseComObject throws ArgumentException for a non-COM object; the error is
            // traced only on explicit Dispose, never from the finalizer.
            if (disposing) Trace.WriteException(ex, true);
          }
        }

        if (sdioParamObj != null)
        {
          // It's essential for this implementation to call unmanaged COM release.
          // If we would rely on the CLR's garbage collector we would hold a link to SDIOParamAdapter 
          // that can't be unloaded resulting in an exception when e.g. reinstalling the SDIOParamAdapter.

          try
          {
            Marshal.FinalReleaseComObject(sdioParamObj);
          }
          catch (ArgumentException ex)
          {
            if (disposing) Trace.WriteException(ex, true);
          }
        }

        if (disposing)
        {
          // Managed references are cleared only on explicit Dispose; the finalizer must not touch
          // other managed objects.
          SdioDevices = null;
        }

        disposed = true;
      }
    }
  }

  /// <summary>
  /// Exposes the session's device descriptions to the COM component. GetSafeDevice indexes by
  /// position in the safe-device list, while the other methods look devices up by location ID and
  /// then index into groups, parameters, enum values and bitstreams.
  /// </summary>
  [CoreUtil.Attributes.ExcludeFromAutomaticTest()]
  public class SdioDevicesLandaliaImpl : ISDIODevices, ISDIODevices3
  {
    /// <summary>
    /// The HRESULT value exceeds int.MaxValue, so unchecked makes the cast wrap to the negative int
    /// that COM expects.
    /// </summary>
    internal const int EFail = unchecked((int)0x80004005);

    private readonly List<SafetyDevice> safeDeviceList;

    [MockUpAttribute]
    public SdioDevicesLandaliaImpl(ReadOnlyCollection<SafetyDevice> devices)
    {
      if(devices == null) throw new ArgumentNullException("devices");

      // Keeps all devices, including non-safe ones; Connect reads the description revision from
      // Devices[0].
      this.Devices = devices;

      safeDeviceList = new List<SafetyDevice>();
      foreach (SafetyDevice device in devices)
      {
        if(device.IsSafeDevice) safeDeviceList.Add(device);
      }
    }

    public ReadOnlyCollection<SafetyDevice> Devices { get; private set; }

    /// <summary>
    /// Linear scan that returns the first safe device with a matching location ID, or null. Callers
    /// below dereference the result directly, so an unknown ID ends in NullReferenceException.
    /// </summary>
    public SafetyDevice GetDevice(uint safetyId)
    {
      foreach (SafetyDevice device in safeDeviceList)
      {
        if (device.DeviceStruct.ulLocationID == safetyId)
        {
          return device;
        }
      }

      return null;
    }

    public void GetLocationIDRange(out uint pulStart, out uint pulNum)
    {
      // Allowed IDs start at 1 and span 65535 values, so IDs 1 through 65535.
      pulStart = 1;
      pulNum = 65535;
    }

    public void GetSafeDevice(uint ulDevice, out SDIODEVICE pSafeDevice)
    {
      // ulDevice is a zero-based position in the safe list; a value at or past GetNumOfSafeDevices
      // throws ArgumentOutOfRangeException.
      pSafeDevice = safeDeviceList[(int)ulDevice].DeviceStruct;
    }

    public void GetSafeDeviceBitstream(uint ulLocationID, uint ulBitStreamNum,
      out SDIODEVICE_BITSTREAM pBitStream)
    {
      SafetyDevice device = GetDevice(ulLocationID);
      Descriptions.Model.Bitstream bitstream = device.Description.Bitstreams[(int)ulBitStreamNum];

      pBitStream = bitstream.BitstreamStruct;

      // The copy length comes from ulDataLen, for example 16 allocates and copies 16 bytes;
      // Marshal.Copy throws if GetData returns fewer bytes.
      int size = (int)pBitStream.ulDataLen;
      // The buffer comes from the COM task allocator and is not freed here.
      pBitStream.pData = Marshal.AllocCoTaskMem(size);
      Marshal.Copy(bitstream.GetData(), 0, pBitStream.pData, size);
    }

    public void GetSafeDeviceGroup(uint ulLocationID, uint ulDeviceGroup, out SDIODEVICE_GROUP pGroup)
    {
      Descriptions.Model.DeviceDescription description = GetDevice(ulLocationID).Description;

      pGroup = description.ParamGroups[(int)ulDeviceGroup].GroupStruct;
    }

    public void GetSafeDeviceGroupParam(uint ulLocationID, uint ulGroupNum, uint ulParamNum,
      out SDIODEVICE_PARAM pParam)
    {
      Descriptions.Model.Group group = GetDevice(ulLocationID).Description.ParamGroups[(int)ulGroupNum];

      pParam = group.Parameters[(int)ulParamNum].ParameterStruct;
    }

    public void GetSafeDeviceGroupParamEnum(uint ulLocationID, SDIODEVICE_PARAM_PTR zParam, uint ulEnumNum,
      out SDIODEVICE_PARAM_ENUM pEntry)
    {
      // The cast fails with InvalidCastException if the addressed parameter is not an enum
      // parameter; zParam supplies the group and parameter indices.
      Descriptions.Model.EnumValue enumValue = (Descriptions.Model.EnumValue)((Descriptions.Model.ParameterEnum)
        GetDevice(ulLocationID).Description.ParamGroups[(int)zParam.ulGroupNum].Parameters[(int)zParam.ulParaNum])
        .EnumValues[(int)ulEnumNum];

      pEntry = enumValue.EnumStruct;
    }

    public void GetSafeDeviceGroupParamURange(uint ulLocationID,
      SDIODEVICE_PARAM_PTR zParam, out SDIODEVICE_PARAM_URANGE pRange)
    {
      Descriptions.Model.ParameterURange parameter = (Descriptions.Model.ParameterURange)
        GetDevice(ulLocationID).Description.ParamGroups[(int)zParam.ulGroupNum].Parameters[(int)zParam.ulParaNum];

      pRange = parameter.URangeStruct;
    }

    public void GetNumOfSafeDeviceBitstreams(uint ulLocationID, out uint pulNum)
    {
      Descriptions.Model.DeviceDescription description = GetDevice(ulLocationID).Description;
      pulNum = (uint)description.Bitstreams.Count;
    }

    public void GetNumOfSafeDeviceGroupParamEnums(uint ulLocationID,
      SDIODEVICE_PARAM_PTR zParam, out uint pulNum)
    {
      // Same indexing and cast as GetSafeDeviceGroupParamEnum, so the count matches the valid
      // ulEnumNum values there.
      Descriptions.Model.ParameterEnum enumParam = (Descriptions.Model.ParameterEnum)
        GetDevice(ulLocationID).Description.ParamGroups[(int)zParam.ulGroupNum].Parameters[(int)zParam.ulParaNum];

      pulNum = (uint)enumParam.EnumValues.Count;
    }

    public void GetNumOfSafeDeviceGroupParams(uint ulLocationID, uint ulGroupNum, out uint pulNum)
    {
      Descriptions.Model.DeviceDescription description = GetDevice(ulLocationID).Description;
      pulNum = (uint)description.ParamGroups[(int)ulGroupNum].Parameters.Count;
    }

    public void GetNumOfSafeDeviceGroups(uint ulLocationID, out uint pulNum)
    {
      Descriptions.Model.DeviceDescription description = GetDevice(ulLocationID).Description;
      pulNum = (uint)description.ParamGroups.Count;
    }

    public void GetNumOfSafeDeviceMetaBitstreams(uint ulLocationID, out uint pulNum)
    {
      // No meta bitstreams are reported, consistent with GetSafeDeviceMetaBitstream always
      // failing.
      pulNum = 0;
    }

    public void GetNumOfSafeDevices(out uint pulNum)
    {
      pulNum = (uint)safeDeviceList.Count;
    }

    public void GetSafeDeviceMetaBitstream(uint ulLocationID,
      uint ulBitStreamNum, out SDIODEVICE_METABITSTREAM pMetaBitStream)
    {
      // The out-parameter must be assigned because the compiler cannot know that the next call
      // never returns; ThrowExceptionForHR with E_FAIL raises a COMException.
      pMetaBitStream = new SDIODEVICE_METABITSTREAM();
      Marshal.ThrowExceptionForHR(EFail);
    }

    public void GetSafeDeviceGroupParamDouble(uint ulLocationID,
      SDIODEVICE_PARAM_PTR zParam, out SDIODEVICE_PARAM_DOUBLE pRange)
    {
      Descriptions.Model.ParameterDoubleRange parameter =
        (Descriptions.Model.ParameterDoubleRange)GetDevice(ulLocationID)
        .Description.ParamGroups[(int)zParam.ulGroupNum].Parameters[(int)zParam.ulParaNum];

      pRange = parameter.DoubleStruct;
    }

    public void GetSafeDeviceGroupParamFloat(uint ulLocationID,
      SDIODEVICE_PARAM_PTR zParam, out SDIODEVICE_PARAM_FLOAT pRange)
    {
      Descriptions.Model.ParameterFloatRange parameter =
        (Descriptions.Model.ParameterFloatRange)GetDevice(ulLocationID)
        .Description.ParamGroups[(int)zParam.ulGroupNum].Parameters[(int)zParam.ulParaNum];

      pRange = parameter.FloatStruct;
    }

    public void GetSafeDeviceGroupParamSRange(uint ulLocationID,
      SDIODEVICE_PARAM_PTR zParam, out SDIODEVICE_PARAM_SRANGE pRange)
    {
      Descriptions.Model.ParameterSRange parameter =
        (Descriptions.Model.ParameterSRange)GetDevice(ulLocationID).
        Description.ParamGroups[(int)zParam.ulGroupNum].Parameters[(int)zParam.ulParaNum];

      pRange = parameter.SRangeStruct;
    }
  }
}
