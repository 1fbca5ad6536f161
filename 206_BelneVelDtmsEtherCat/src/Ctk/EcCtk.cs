/*
 * Central singleton that sets up the EtherCAT engine and coordinates device and communication
 * DTMs. The first Instance access runs the constructor, which sets global engine defaults, builds
 * the ESI, schema and log paths, creates the logger, notification handler, app instance and ESI
 * cache, and starts the topology-change timer. Device DTMs are loaded or added through a shared
 * pending list, and the list is retried until a pass makes no progress. SetChangeInProgress and
 * the timer delay topology fixes for each communication DTM until its changes settle. Every lock
 * here, including those in SyncList and the topology handler, goes through one static object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Syritia.Fdt.Container;
using EcCore;
using EcEniEngine;
using DraneZa.Logger;
using BelneVel.Dtms.Base.Base;
using Microsoft.Win32;
using CommonDialog = System.Windows.Forms.CommonDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace BelneVel.Dtms.EtherCat.Ctk
{
  internal class EcCtk
  {
    #region members
    public static bool DisableEsiCache = true;

    /// <summary>
    /// Created lazily by Instance and dropped by ClearInstance; a later Instance access then runs
    /// the constructor again.
    /// </summary>
    private static EcCtk instance;

    /// <summary>
    /// Single process-wide lock: GetSyncObject returns it whatever object is passed, so every
    /// SyncList, the topology handler and the API methods below all serialize on this one object.
    /// </summary>
    private static readonly object syncObject = new object();
    /// <summary>
    /// Device DTMs whose load or add was attempted but not yet accepted by their communication DTM;
    /// they are retried on each later LoadDtm or AddDtm call and cleared by LoadCommDtm.
    /// </summary>
    private readonly List<EcDeviceDtm> pendingDtms = new List<EcDeviceDtm>();
    #endregion

    #region construction
    private EcCtk()
    {
      DraneZa.Logger.InternalError.SystemAssert = false;

      // Engine defaults are set before any engine object is created below, so everything built
      // afterwards sees them.
      SetStatics();

      CloneHandler = new EcCloneHandler();

      EsiSlaves = new SyncList<EcEniSlave>();

      TopologyChangedHandler = new EcTopologyChangedHandler();

      var esiPath = Path.Combine(FdtPaths.DeviceDescriptionPath, "ESI");
      var esiSchemaPath = Path.Combine(FdtPaths.DeviceDescriptionPath, "ESISchema");

      // Trimming and then appending one backslash leaves exactly one trailing separator, e.g. both
      // "D:\Desc\ESI" and "D:\Desc\ESI\\" become "D:\Desc\ESI\".
      var ioMgr = new EcFileIo
      {
        EmiPath = EcDefaultFileIo.GetInstallDir() + "Ctk\\",
        EsiPath = esiPath.TrimEnd('\\') + "\\",
        SchemaPath = esiSchemaPath.TrimEnd('\\') + "\\",
        EsiCacheFilename = Path.Combine(FdtPaths.ApplicationDataPath, "ESICache.xml"),
        LogFileName = Path.Combine(FdtPaths.ApplicationDataPath, "EcEngineer.log")
      };

      Logger = new LogManager();
      ErrorHandler = new EcNotificationHandler(Logger, true);

      var appInstance = new EcAppInstance(ErrorHandler, ioMgr);

      // The file logger reads its file name from EcAppInstance.GlobalIoManager rather than from
      // ioMgr, and it is registered only after the app instance above has been created.
      RegisterFileLogger();

      EsiCache = new EcEsiCache(ErrorHandler, appInstance, ioMgr);

      Logger.LogMsg(LogLevel.Initialization, string.Format("{0} ready. EniEngine Version {1}. WoV Version {2}.", EcDefaultSettings.ProductName, EcEniEngineDefaults.AssemblyVersionString, EcEniEngineDefaults.ExecutableVersionString));
    }
    #endregion

    #region properties
    public static EcCtk Instance
    {
      // Application.Current must exist on first access, because the topology handler built in the
      // constructor takes its dispatcher.
      get { return instance ?? (instance = new EcCtk()); }
    }

    internal static object SyncObject
    {
      get { return syncObject; }
    }

    public EcEsiCache EsiCache { get; private set; }

    public EcCommunicationDtm LastCommDtm { get; set; }
    /// <summary>
    /// Read by VerifyUpdateDependencies; nothing in this class resets it.
    /// </summary>
    public bool UpdatePending { get; set; }

    public EcCloneHandler CloneHandler { get; private set; }

    public SyncList<EcEniSlave> EsiSlaves { get; private set; }

    public EcTopologyChangedHandler TopologyChangedHandler { get; private set; }
    #endregion

    #region classes
    public class VendorSpecificSlaveDataPort
    {
      public string Name { get; set; }
      public uint? Color { get; set; }
    }

    public class VendorSpecificSlaveData
    {
      public ushort? MailboxPollTime { get; set; }

      public bool? WriteFSoESlaveAddressSupported { get; set; }

      public VendorSpecificSlaveDataPort[] Ports { get; set; }
    }

    public class SlaveDataPort
    {
      public string Name { get; set; }
      public string Label { get; set; }
    }

    internal class SlaveData
    {
      public SlaveDataPort[] Ports { get; set; }
    }

    internal class EsiStreamElem
    {
      public string Name { get; set; }
      public byte[] Data { get; set; }
    }

    internal class EsiStreamFileElem : EsiStreamElem
    {
      public readonly List<EsiStreamElem> References;

      public EsiStreamFileElem()
      {
        References = new List<EsiStreamElem>();
      }
    }

    /// <summary>
    /// Every operation runs under the shared global lock; ToArray returns a copy, so callers can
    /// iterate without holding the lock.
    /// </summary>
    public class SyncList<T>
    {
      private readonly List<T> dtms = new List<T>();
      private readonly object syncObject = new object();

      public void Clear()
      {
        lock (GetSyncObject(syncObject))
        {
          dtms.Clear();
        }
      }

      public void Remove(T dtm)
      {
        lock (GetSyncObject(syncObject))
        {
          dtms.Remove(dtm);
        }
      }

      public bool Contains(T dtm)
      {
        lock (GetSyncObject(syncObject))
        {
          return dtms.Contains(dtm);
        }
      }

      /// <summary>
      /// Add places the item at index 0, so ToArray lists the most recently added item first;
      /// Insert keeps the caller's position.
      /// </summary>
      public void Add(T dtm)
      {
        lock (GetSyncObject(syncObject))
        {
          dtms.Insert(0, dtm);
        }
      }

      public void Insert(int index, T dtm)
      {
        lock (GetSyncObject(syncObject))
        {
          dtms.Insert(index, dtm);
        }
      }

      public T[] ToArray()
      {
        lock (GetSyncObject(syncObject))
        {
          return dtms.ToArray();
        }
      }
    }

    /// <summary>
    /// Delays topology fixes for each communication DTM: SetChangeInProgress arms or re-arms a
    /// deadline, and a background-priority dispatcher timer runs AutoFixTopology once that deadline
    /// has passed.
    /// </summary>
    public class EcTopologyChangedHandler
    {
      private const int TimerInterval = 300;
      private const int DelayInMs = 1000;

      private readonly List<Elem> elems = new List<Elem>();
      private readonly DispatcherTimer timer;

      public class Elem
      {
        public EcCommunicationDtm CommDtm { get; set; }
        public DateTime ChangeFinished { get; set; }
      }

      public EcTopologyChangedHandler()
      {
        // The timer is bound to the application's UI dispatcher, so its ticks execute on that
        // thread.
        timer = new DispatcherTimer(DispatcherPriority.Background, Application.Current.Dispatcher);
        timer.Tick += OnTimerElapsed;
        timer.Interval = TimeSpan.FromMilliseconds(TimerInterval);
        timer.Start();
      }

      private void OnTimerElapsed(object sender, EventArgs e)
      {
        // At most one element is handled per tick. CheckIfChanged removes it from elems, so the
        // return right after it also ends the foreach before the modified list is enumerated
        // further.
        lock (GetSyncObject(syncObject))
        {
          foreach (var elem in elems)
          {
            if (elem.ChangeFinished <= DateTime.Now)
            {
              CheckIfChanged(elem.CommDtm);
              return;
            }
          }
        }
      }

      public void SetChangeInProgress(EcCommunicationDtm commDtm)
      {
        lock (GetSyncObject(syncObject))
        {
          var elem = elems.FirstOrDefault(e => e.CommDtm == commDtm);
          if (elem == null)
          {
            elem = new Elem { CommDtm = commDtm };
            elems.Add(elem);
          }

          // Each call pushes the deadline to now + 1000 ms; with 300 ms ticks, calls at t=0 and
          // t=600 ms give a deadline of 1600 ms, handled on the first tick at or after that.
          elem.ChangeFinished = DateTime.Now.AddMilliseconds(DelayInMs);
        }
      }

      public bool IsChangeInProgress(EcCommunicationDtm commDtm)
      {
        lock (GetSyncObject(syncObject))
        {
          // True from the first SetChangeInProgress until CheckIfChanged removes the element, even
          // after the deadline has passed.
          return elems.Any(e => e.CommDtm == commDtm);
        }
      }

      /// <summary>
      /// Returns false when no change is pending for commDtm. Otherwise it applies AutoFixTopology,
      /// updates dependencies only if that reported a change, then drops the pending element.
      /// </summary>
      public bool CheckIfChanged(EcCommunicationDtm commDtm)
      {
        lock (GetSyncObject(syncObject))
        {
          var elem = elems.FirstOrDefault(e => e.CommDtm == commDtm);
          if (elem == null)
            return false;

          var changed = elem.CommDtm.AutoFixTopology();
          if (changed)
          {
            elem.CommDtm.UpdateDependencies();
          }

          elems.Remove(elem);
          return changed;
        }
      }
    }
    #endregion

    #region ctk api
    public static object GetGlobalSyncObject()
    {
      return syncObject;
    }

    /// <summary>
    /// The argument is ignored; the global lock is returned for every caller.
    /// </summary>
    public static object GetSyncObject(object sync)
    {
      return syncObject;
    }

    public EcCommunicationDtm CreateCommDtm(EtherCatCommunicationDtm commDtm)
    {
      return new EcCommunicationDtm(commDtm);
    }

    public EcDeviceDtm CreateDtm(GenericEtherCatDeviceDtm dtm)
    {
      return new EcDeviceDtm(dtm);
    }

    internal LogManager Logger { get; set; }

    public EcNotificationHandler ErrorHandler { get; private set; }

    public void LogDebug(string msg)
    {
      lock (GetGlobalSyncObject())
      {
        Logger.LogDebug(msg);
      }
    }

    internal static void Trace(DtmBase dtm, string msg)
    {
      Trace(msg + ": " + dtm.DisplayName + " [" + dtm.SystemTag + "]");
    }

    internal static void Trace(string msg)
    {
    }

    public void LogException(string fname, Exception e)
    {
      lock (GetGlobalSyncObject())
      {
        Logger.LogException(fname, e);
      }
    }

    public void EnableNotifications(bool show)
    {
      lock (GetGlobalSyncObject())
      {
        ErrorHandler.ShowNotifications = show;
      }
    }

    public byte[] GenerateEniByCommDtm(EtherCatCommunicationDtm commDtm)
    {
      commDtm.EcCommDtm.ResetMessageFilter();
      return commDtm.EcCommDtm.GenerateEniByCommDtm();
    }

    public void LoadCommDtm(EtherCatCommunicationDtm commDtm)
    {
      lock (GetGlobalSyncObject())
      {
        // Loading a communication DTM discards any device DTMs still pending from earlier attempts
        // before the device is preconfigured.
        pendingDtms.Clear();
        commDtm.EcCommDtm.PreConfigureDevice();
      }
    }

    public void OnFirmwareVersionChanged(EtherCatCommunicationDtm commDtm, string firmwareVersion)
    {
      commDtm.EcCommDtm.PreConfigureDevice();
    }

    /// <summary>
    /// Returns true only if this call's own device DTM was loaded; other pending DTMs that load
    /// along the way are removed but do not affect the result. Returns false without loading
    /// anything when no communication DTM is found or the DTM is already pending, which stops
    /// re-entrant calls for the same DTM.
    /// </summary>
    public bool LoadDtm(GenericEtherCatDeviceDtm dtm)
    {
      Trace(dtm, "LoadDtm");

      var foundCommDtm = false;

      lock (GetGlobalSyncObject())
      {
        EcCommunicationDtm commDtm = dtm.EcDeviceDtm.FindCommunicationDtm();

        if (commDtm == null)
          return false;

        if (pendingDtms.Contains(dtm.EcDeviceDtm))
          return false;

        // insert at front for recursive call
        pendingDtms.Insert(0, dtm.EcDeviceDtm);

        bool dtmsLeft;

        // Passes repeat until one loads nothing. Example: pending [B] and a call for A gives [A,
        // B]; in pass 1 A fails and B loads; in pass 2 A loads and foundCommDtm becomes true; pass
        // 3 has nothing left, so the loop ends.
        do
        {
          dtmsLeft = false;
          // iterate temporary copy to allow changes
          var dtms = pendingDtms.ToArray();

          foreach (var deviceDtm in dtms)
          {
            // A DTM the communication DTM cannot load yet stays pending for a later pass or call.
            if (!commDtm.LoadDtm(deviceDtm))
              continue;

            pendingDtms.Remove(deviceDtm);

            foundCommDtm |= dtm.EcDeviceDtm == deviceDtm;
            dtmsLeft = true;
          }
        } while (dtmsLeft);
      }

      return foundCommDtm;
    }

    /// <summary>
    /// Uses the same retry scheme as LoadDtm with commDtm.AddDtm(deviceDtm, true); after the loop
    /// the topology is marked as changing, even if nothing was added.
    /// </summary>
    public void AddDtm(GenericEtherCatDeviceDtm dtm)
    {
      Trace(dtm, "AddDtm");

      lock (GetGlobalSyncObject())
      {
        EcCommunicationDtm commDtm = dtm.EcDeviceDtm.FindCommunicationDtm();
        if (commDtm == null)
          return;

        if (pendingDtms.Contains(dtm.EcDeviceDtm))
          return;

        // insert at front for recursive call
        pendingDtms.Insert(0, dtm.EcDeviceDtm);

        bool dtmsLeft;

        do
        {
          dtmsLeft = false;
          // iterate temporary copy to allow changes
          foreach (var deviceDtm in pendingDtms.ToArray())
          {
            if (!commDtm.AddDtm(deviceDtm, true))
              continue;

            pendingDtms.Remove(deviceDtm);

            dtmsLeft = true;
          }
        } while (dtmsLeft);

        commDtm.SetTopologyAsChangeInProgress();
      }
    }

    public void VerifyUpdateDependencies(EtherCatCommunicationDtm commDtm)
    {
      lock (GetGlobalSyncObject())
      {
        if (!UpdatePending)
          return;

        commDtm.EcCommDtm.UpdateDependencies();
      }
    }

    public EcSettings GetEsiSettings(uint vendorId, uint productCode, uint revisionNo)
    {
      lock (GetGlobalSyncObject())
      {
        // A fresh app instance without an IO manager is built for each lookup; null is returned
        // when the engine cannot create a slave for this vendor, product and revision.
        var appInstance = new EcAppInstance(ErrorHandler, null);
        var slave = appInstance.EniFile.Device.CreateSlave(vendorId, productCode, revisionNo, false);
        if (slave == null)
          return null;

        var settings = new EcSettings
        {
          CheckVendorId = slave.SettingsData.Settings.CheckVendorId,
          CheckProductCode = slave.SettingsData.Settings.CheckProductCode,
          UseLrdLwr = slave.SettingsData.Settings.UseLrdLwr,
          CheckRevisionNumber = slave.SettingsData.Settings.CheckRevisionNo
        };

        return settings;
      }
    }
    #endregion

    #region internal
    /// <summary>
    /// Returns the first device of the file's configuration, or null when the file cannot be opened
    /// or read; exceptions, including indexing an empty device list after a successful Load, are
    /// caught and turn into null.
    /// </summary>
    public EcDevice LoadDeviceFromEccFile(string filename)
    {
      Stream stream = null;

      try
      {
        stream = File.Open(filename, FileMode.Open, FileAccess.Read);
        var appInstance = new EcAppInstance(ErrorHandler, null);

        if (appInstance.Configuration.Load(stream, string.Empty) || (appInstance.Configuration.Devices.Count >= 1))
        {
          return appInstance.Configuration.Devices[0];
        }
      }
      catch (Exception)
      {
        // ignore
      }
      finally
      {
        // The stream is closed on every path, including the early return.
        if (stream != null)
          stream.Close();
      }

      return null;
    }

    /// <summary>
    /// Returns the eight debug export names only when the DebugEtherCAT registry value under HKLM
    /// is 1; a missing key or value yields an empty array.
    /// </summary>
    public static string[] GetExportFunctions()
    {
      var functions = new List<string>();

      var debug = false;

      var rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\DTMs");
      if (rk != null)
        debug = (int)rk.GetValue("DebugEtherCAT", 0) == 1;

      if (debug)
      {
        functions.Add("ExportEniFile");
        functions.Add("ExportEccFile");
        functions.Add("CompareEccConfig");
        functions.Add("ShowLogFile");
        functions.Add("RebuildEni");
        functions.Add("UpdateConfig");
        functions.Add("DebugLogging");
        functions.Add("TakeSnapshot");
      }


      return functions.ToArray();
    }

    /// <summary>
    /// Removes every '.' and then trims tabs and whitespace, e.g. "\t1.2 Port. " becomes "12 Port".
    /// Null or empty input is returned unchanged.
    /// </summary>
    internal static string PatchEsiDeviceDescription(string description)
    {
      if (string.IsNullOrEmpty(description))
        return description;

      var invalidChars = new[] { "." };

      description = invalidChars.Aggregate(description, (current, invalidChar) => current.Replace(invalidChar, ""));

      description = description.Trim('\t').Trim();
      return description;
    }

    /// <summary>
    /// Shows a WinForms common dialog on its own STA thread and blocks the caller until it closes;
    /// a thread can be started only once, so each invoker supports one Invoke call.
    /// </summary>
    public class CommonDialogInvoker
    {
      private readonly Thread invokeThread;
      private DialogResult invokeResult;

      public CommonDialog InvokeDialog { get; private set; }

      public CommonDialogInvoker(CommonDialog dialog)
      {
        InvokeDialog = dialog;
        invokeThread = new Thread(InvokeMethod);
        invokeThread.SetApartmentState(ApartmentState.STA);
        invokeResult = DialogResult.None;
      }

      public DialogResult Invoke()
      {
        invokeThread.Start();
        // Join makes invokeResult readable here only after the dialog thread has finished writing
        // it.
        invokeThread.Join();
        return invokeResult;
      }

      private void InvokeMethod()
      {
        invokeResult = InvokeDialog.ShowDialog();
      }
    }
    #endregion

    private void RegisterFileLogger()
    {
      var fileLogger = new FileLogger(EcAppInstance.GlobalIoManager.GetLogFileName(), false, 10485760L);

      fileLogger.SetLogLevel(LogLevel.MessageBox);
      Logger.RegisterLogger(fileLogger);
    }

    private static void SetStatics()
    {
      EcEniEngineDefaults.IndentXmlFiles = true;
      EcEniEngineDefaults.EnableXmlSlaveSupport = false;
      EcEniEngineDefaults.EnableAutoRenamingDuplicateVariables = false;
      EcEniEngineDefaults.EnableGatewayMasters = false;
      EcEniEngineDefaults.EnableBeckhoffSlavesPatch = true;
      EcEniEngineDefaults.ProcessDeviceIdentifierAsUnsignedInEni = true;
    }

    /// <summary>
    /// The next Instance access builds a new EcCtk, which creates another logger, ESI cache and
    /// topology timer.
    /// </summary>
    public static void ClearInstance()
    {
      instance = null;
    }
  }
}
