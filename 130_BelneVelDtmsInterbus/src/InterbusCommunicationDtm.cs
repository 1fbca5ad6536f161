/*
 * Exposes a COM-visible communication DTM for the two listed INTERBUS PCI boards as a set of
 * DtmVariable properties. The properties are grouped by name prefix: CmdConfiguration,
 * Configuration, DiagnosticRegisters, Interbus, Slave and Task. Each property setter wraps a real
 * change in WaitForParameterAccess and ReleaseParameterAccess(true), while reads go straight to
 * the backing field. Initialize applies the default configuration before calling the base class.
 * OnIsVKRCChanged repeats that step only while the DTM is in its Configuration state. The DTM
 * reports no configuration files.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTInterbusChannelParameterSchema;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Interbus
{
  /// <summary>
  /// The Guid is the COM identity of this class, so changing it gives registered users a different
  /// class. The remaining attributes bind the DTM to its devices, its INTERBUS communication
  /// channel, resources, settings user interface and schema folder.
  /// </summary>
  [ComVisible(true)]
  [Guid("B5EABC16-B06E-434b-A4CF-E6435EC47F52")]
  [SupportsDevice("IBS PCI SC/RI-LK")]
  [SupportsDevice("IBS PCI SC/RI-I-T")]
  [CommunicationChannel(typeof(InterbusCommunicationChannel), "INTERBUS")]
  [Resources(typeof(Resources.InterbusDtmResources))]
  [FunctionReference(typeof(UserInterface.InterbusCommunicationSettings))]
  [SchemaPath(BusProtocols.Interbus, @"XmlSchemas\Interbus")]
  public class InterbusCommunicationDtm : CommunicationDtmBase
  {
    #region Device variables

    /// <summary>
    /// Backing fields hold the type default (0, false) until they are assigned. Only the string
    /// fields start with an explicit value.
    /// </summary>
    private int cmdConfigurationBaudrate;

    [DtmVariable]
    public int CmdConfigurationBaudrate
    {
      get
      {
        return this.cmdConfigurationBaudrate;
      }
      set
      {
        // Only a real change takes parameter access. Assigning 5 when the field already holds 5
        // returns at once, without calling WaitForParameterAccess or ReleaseParameterAccess.
        if (this.cmdConfigurationBaudrate != value)
        {
          // The write sits between the wait and the release, and every setter in this class keeps
          // that order. New variables should follow the same shape.
          WaitForParameterAccess();
          this.cmdConfigurationBaudrate = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// All Paramater of the DTM are Initialized here 
    /// </summary>
    protected override bool Initialize(DeviceDescription device)
    {
      // Runs before base.Initialize, so the default configuration is applied before the base class
      // is initialized with the device. The base result is what the method returns.
      this.ApplyDefaultConfiguration();
      return base.Initialize(device);
    }

    private bool cmdConfigurationBrkIbErr;

    [DtmVariable]
    public bool CmdConfigurationBrkIbErr
    {
      get
      {
        return this.cmdConfigurationBrkIbErr;
      }
      set
      {
        if (this.cmdConfigurationBrkIbErr != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationBrkIbErr = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// String variables start as string.Empty rather than null. Because != on strings compares
    /// contents, setting an equal string does nothing, while setting null over an empty string
    /// counts as a change.
    /// </summary>
    private string cmdConfigurationCmdFile = string.Empty;

    [DtmVariable]
    public string CmdConfigurationCmdFile
    {
      get
      {
        return this.cmdConfigurationCmdFile;
      }
      set
      {
        if (this.cmdConfigurationCmdFile != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationCmdFile = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int cmdConfigurationComDllPort;

    [DtmVariable]
    public int CmdConfigurationComDllPort
    {
      get
      {
        return this.cmdConfigurationComDllPort;
      }
      set
      {
        if (this.cmdConfigurationComDllPort != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationComDllPort = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool cmdConfigurationExternStart;

    [DtmVariable]
    public bool CmdConfigurationExternStart
    {
      get
      {
        return this.cmdConfigurationExternStart;
      }
      set
      {
        if (this.cmdConfigurationExternStart != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationExternStart = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int cmdConfigurationMsgDelay;

    [DtmVariable]
    public int CmdConfigurationMsgDelay
    {
      get
      {
        return this.cmdConfigurationMsgDelay;
      }
      set
      {
        if (this.cmdConfigurationMsgDelay != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationMsgDelay = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int cmdConfigurationTimeout;

    [DtmVariable]
    public int CmdConfigurationTimeout
    {
      get
      {
        return this.cmdConfigurationTimeout;
      }
      set
      {
        if (this.cmdConfigurationTimeout != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationTimeout = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool cmdConfigurationUseBlockId;

    [DtmVariable]
    public bool CmdConfigurationUseBlockId
    {
      get
      {
        return this.cmdConfigurationUseBlockId;
      }
      set
      {
        if (this.cmdConfigurationUseBlockId != value)
        {
          WaitForParameterAccess();
          this.cmdConfigurationUseBlockId = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool configurationContinueWithWarn;

    [DtmVariable]
    public bool ConfigurationContinueWithWarn
    {
      get
      {
        return this.configurationContinueWithWarn;
      }
      set
      {
        if (this.configurationContinueWithWarn != value)
        {
          WaitForParameterAccess();
          this.configurationContinueWithWarn = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// Starts empty like the other strings, so a first read without any assignment returns "" and
    /// not null.
    /// </summary>
    private string configurationDumpfile = string.Empty;

    [DtmVariable]
    public string ConfigurationDumpfile
    {
      get
      {
        return this.configurationDumpfile;
      }
      set
      {
        if (this.configurationDumpfile != value)
        {
          WaitForParameterAccess();
          this.configurationDumpfile = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool configurationErrAutoQuitPf;

    [DtmVariable]
    public bool ConfigurationErrAutoQuitPf
    {
      get
      {
        return this.configurationErrAutoQuitPf;
      }
      set
      {
        if (this.configurationErrAutoQuitPf != value)
        {
          WaitForParameterAccess();
          this.configurationErrAutoQuitPf = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool configurationErrClearMpmOut;

    [DtmVariable]
    public bool ConfigurationErrClearMpmOut
    {
      get
      {
        return this.configurationErrClearMpmOut;
      }
      set
      {
        if (this.configurationErrClearMpmOut != value)
        {
          WaitForParameterAccess();
          this.configurationErrClearMpmOut = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int configurationErrRetryTime;

    [DtmVariable]
    public int ConfigurationErrRetryTime
    {
      get
      {
        return this.configurationErrRetryTime;
      }
      set
      {
        if (this.configurationErrRetryTime != value)
        {
          WaitForParameterAccess();
          this.configurationErrRetryTime = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool configurationMasterUsed;

    [DtmVariable]
    public bool ConfigurationMasterUsed
    {
      get
      {
        return this.configurationMasterUsed;
      }
      set
      {
        if (this.configurationMasterUsed != value)
        {
          WaitForParameterAccess();
          this.configurationMasterUsed = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool configurationReset;

    [DtmVariable]
    public bool ConfigurationReset
    {
      get
      {
        return this.configurationReset;
      }
      set
      {
        if (this.configurationReset != value)
        {
          WaitForParameterAccess();
          this.configurationReset = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool configurationSwapMasterBytes;

    [DtmVariable]
    public bool ConfigurationSwapMasterBytes
    {
      get
      {
        return this.configurationSwapMasterBytes;
      }
      set
      {
        if (this.configurationSwapMasterBytes != value)
        {
          WaitForParameterAccess();
          this.configurationSwapMasterBytes = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int configurationWatchdog;

    [DtmVariable]
    public int ConfigurationWatchdog
    {
      get
      {
        return this.configurationWatchdog;
      }
      set
      {
        if (this.configurationWatchdog != value)
        {
          WaitForParameterAccess();
          this.configurationWatchdog = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int diagnosticRegistersParameter1;

    [DtmVariable]
    public int DiagnosticRegistersParameter1
    {
      get
      {
        return this.diagnosticRegistersParameter1;
      }
      set
      {
        if (this.diagnosticRegistersParameter1 != value)
        {
          WaitForParameterAccess();
          this.diagnosticRegistersParameter1 = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int diagnosticRegistersParameter2;

    [DtmVariable]
    public int DiagnosticRegistersParameter2
    {
      get
      {
        return this.diagnosticRegistersParameter2;
      }
      set
      {
        if (this.diagnosticRegistersParameter2 != value)
        {
          WaitForParameterAccess();
          this.diagnosticRegistersParameter2 = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int diagnosticRegistersSlaveParameter;

    [DtmVariable]
    public int DiagnosticRegistersSlaveParameter
    {
      get
      {
        return this.diagnosticRegistersSlaveParameter;
      }
      set
      {
        if (this.diagnosticRegistersSlaveParameter != value)
        {
          WaitForParameterAccess();
          this.diagnosticRegistersSlaveParameter = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int diagnosticRegistersSlaveStatus;

    [DtmVariable]
    public int DiagnosticRegistersSlaveStatus
    {
      get
      {
        return this.diagnosticRegistersSlaveStatus;
      }
      set
      {
        if (this.diagnosticRegistersSlaveStatus != value)
        {
          WaitForParameterAccess();
          this.diagnosticRegistersSlaveStatus = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int diagnosticRegistersStatus;

    [DtmVariable]
    public int DiagnosticRegistersStatus
    {
      get
      {
        return this.diagnosticRegistersStatus;
      }
      set
      {
        if (this.diagnosticRegistersStatus != value)
        {
          WaitForParameterAccess();
          this.diagnosticRegistersStatus = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// The setter stores any Int32 as given, negatives included; no range is enforced in this
    /// class.
    /// </summary>
    private int interbusBoardnumber;

    [DtmVariable]
    public int InterbusBoardnumber
    {
      get
      {
        return this.interbusBoardnumber;
      }
      set
      {
        if (this.interbusBoardnumber != value)
        {
          WaitForParameterAccess();
          this.interbusBoardnumber = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// The defaults are reapplied only while CurrentState is DtmStates.Configuration. In any other
    /// state the call leaves the current values as they are.
    /// </summary>
    public override void OnIsVKRCChanged(bool isKRC)
    {
      if (base.CurrentState == Common.DtmStates.Configuration)
      {
        this.ApplyDefaultConfiguration();
      }
    }

    private bool slaveContinueByErr;

    [DtmVariable]
    public bool SlaveContinueByErr
    {
      get
      {
        return this.slaveContinueByErr;
      }
      set
      {
        if (this.slaveContinueByErr != value)
        {
          WaitForParameterAccess();
          this.slaveContinueByErr = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int slaveMaster2SlaveOkBit;

    [DtmVariable]
    public int SlaveMaster2SlaveOkBit
    {
      get
      {
        return this.slaveMaster2SlaveOkBit;
      }
      set
      {
        if (this.slaveMaster2SlaveOkBit != value)
        {
          WaitForParameterAccess();
          this.slaveMaster2SlaveOkBit = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private int slaveSlaveCr;

    [DtmVariable]
    public int SlaveSlaveCr
    {
      get
      {
        return this.slaveSlaveCr;
      }
      set
      {
        if (this.slaveSlaveCr != value)
        {
          WaitForParameterAccess();
          this.slaveSlaveCr = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// Because this field starts as string.Empty, the getter returns an empty string until a caller
    /// assigns something else, null included.
    /// </summary>
    private string slaveSlaveId = string.Empty;

    [DtmVariable]
    public string SlaveSlaveId
    {
      get
      {
        return this.slaveSlaveId;
      }
      set
      {
        if (this.slaveSlaveId != value)
        {
          WaitForParameterAccess();
          this.slaveSlaveId = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool slaveSlaveUsed;

    [DtmVariable]
    public bool SlaveSlaveUsed
    {
      get
      {
        return this.slaveSlaveUsed;
      }
      set
      {
        if (this.slaveSlaveUsed != value)
        {
          WaitForParameterAccess();
          this.slaveSlaveUsed = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    private bool slaveSwapSlaveBytes;

    [DtmVariable]
    public bool SlaveSwapSlaveBytes
    {
      get
      {
        return this.slaveSwapSlaveBytes;
      }
      set
      {
        if (this.slaveSwapSlaveBytes != value)
        {
          WaitForParameterAccess();
          this.slaveSwapSlaveBytes = value;
          ReleaseParameterAccess(true);
        }
      }
    }

    /// <summary>
    /// TaskAutorestart is the last device variable. Any variable added to this region should use
    /// the same field-plus-guarded-property pattern, so that it takes parameter access only on a
    /// change.
    /// </summary>
    private int taskAutorestart;

    [DtmVariable]
    public int TaskAutorestart
    {
      get
      {
        return this.taskAutorestart;
      }
      set
      {
        if (this.taskAutorestart != value)
        {
          WaitForParameterAccess();
          this.taskAutorestart = value;
          ReleaseParameterAccess(true);
        }
      }
    }
    #endregion //Device variables

    #region Configuration files

    /// <summary>
    /// Reports zero configuration files, so callers that honour this count have no valid index to
    /// pass to the two methods below.
    /// </summary>
    protected override int DetermineNumberOfConfigurationFiles()
    {
      return 0;
    }

    protected override byte[] GetContentOfConfigurationFile(int index)
    {
      // Every index throws NotSupportedException, 0 included, since there is no file content to
      // return.
      throw new System.NotSupportedException();
    }

    protected override string GetNameOfConfigurationFile(int index)
    {
      // Throws for any index, matching the zero count reported above.
      throw new System.NotSupportedException();
    }

    #endregion
  }
}
