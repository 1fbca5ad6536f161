/*
 * Lets the user size a VARAN device's input and output process data in 64-bit steps, on top of the
 * generic EtherCAT device DTM. Each size is held as a count of 64-bit blocks. A change re-selects,
 * in the user-defined bus, the one PDO whose bit length fits that count, then refreshes FMMUs and
 * sync managers. The same rebuild runs when a hardware scan completes and when settings are merged
 * from another VARAN DTM. The settings UI binds two combo boxes to the string form of the sizes by
 * property name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.Varan;
using BelneVel.Dtms.Common.Xml;
using FDTEtherCATParameterSchema = BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.UserInterface;
using BelneVel.Dtms.Varan.Resources;
using BelneVel.Dtms.Varan.UserInterface;
using System.Runtime.InteropServices;
using System;

namespace BelneVel.Dtms.Varan
{
  [ComVisible(true)]
  [Guid("2E3D0A49-FCB0-4664-8B57-0F9CD2A9D668")]
  [Resources(typeof (VaranDtmResources))]
  [DeviceDescriptionFilenamePattern("^VBC121-K\\.xml$", "VBC121-K.xml", "*.xml")]
  [DeviceDescriptionPath("ESI")]
  [FunctionReference(typeof (GenericVaranDeviceDtmSettings))]
  [BusProtocol(BusProtocols.EtherCAT)]
  public class GenericVaranDeviceDtm : GenericEtherCatDeviceDtm, IVaranConfig
  {
    private static string[] valueList;
    private DtmStates oldState;
    /// <summary>
    /// Starts at 1, which shows as "64 Bit".
    /// </summary>
    private uint inputCount = 1;
    private uint outputCount = 1;

    public GenericVaranDeviceDtm()
    {
      // Keeps the bus in step with state transitions, checked in VaranDtm_StateChanged.
      StateChanged += new EventHandler(VaranDtm_StateChanged);
    }

    public static string[] ValueList
    {
      get
      {
        // Built once, on the first read, and shared by both combo boxes; the size properties match
        // against these exact strings.
        if (valueList == null)
        {
          string[] strArray = new string[64];
          // Index 0 gives "64 Bit" and index 63 gives "4096 Bit", so valid counts run from 1 to
          // 64.
          for (int index = 0; index < 64; ++index)
            strArray[index] = string.Format("{0} Bit", (index + 1) * 64);
          valueList = strArray;
        }
        return valueList;
      }
    }

    [DtmVariable]
    public uint InputCount
    {
      get
      {
        return this.inputCount;
      }
      set
      {
        // An unchanged value returns before locking, so there is no bus rebuild.
        if ((int) this.inputCount == (int) value)
          return;
        this.WaitForParameterAccess();
        this.inputCount = value;
        this.ReleaseParameterAccess(true);
        // Rebuilds after access is released, so the new count drives PDO selection.
        this.UpdateUserDefinedBus();
      }
    }

    public string InputSizeAsString
    {
      get
      {
        // Count 2 gives "128 Bit"; a count of 0 or above 64 matches no entry and returns null.
        return GenericVaranDeviceDtm.ValueList.FirstOrDefault<string>((Func<string, bool>) (v => v.Equals(string.Format("{0} Bit", this.InputCount * 64U))));
      }
      set
      {
        if (value == null)
          return;
        // "192 Bit" becomes 192 / 64 = 3; any remainder below 64 is dropped.
        this.InputCount = uint.Parse(value.Replace(" Bit", string.Empty)) / 64U;
      }
    }

    [DtmVariable]
    public uint OutputCount
    {
      get
      {
        return this.outputCount;
      }
      set
      {
        if ((int) this.outputCount == (int) value)
          return;
        this.WaitForParameterAccess();
        this.outputCount = value;
        this.ReleaseParameterAccess(true);
        this.UpdateUserDefinedBus();
      }
    }

    public string OutputSizeAsString
    {
      get
      {
        return GenericVaranDeviceDtm.ValueList.FirstOrDefault<string>((Func<string, bool>) (v => v.Equals(string.Format("{0} Bit", this.OutputCount * 64U))));
      }
      set
      {
        if (value == null)
          return;
        this.OutputCount = uint.Parse(value.Replace(" Bit", string.Empty)) / 64U;
      }
    }

    public override void UpdateUserDefinedBus()
    {
      // Without a bus or either PDO list there is nothing to reassign.
      if (this.UserDefinedBus == null || this.UserDefinedBus.ecat_EtherCAT.TxPdoList == null || this.UserDefinedBus.ecat_EtherCAT.RxPdoList == null)
        return;
      FDTEtherCATParameterSchema.Pdo inputPdo = GetPdo(this.UserDefinedBus.ecat_EtherCAT.TxPdoList, this.InputCount);
      // If no PDO fits the count, the current input assignment is left as it is.
      if (inputPdo != null)
        Update(true, inputPdo);
      FDTEtherCATParameterSchema.Pdo outputPdo = GetPdo(this.UserDefinedBus.ecat_EtherCAT.RxPdoList, this.OutputCount);
      if (outputPdo != null)
        Update(false, outputPdo);
      // These run after both assignments have been changed.
      this.UserDefinedBus.UpdateFmmus();
      this.UserDefinedBus.UpdateSms();
      this.ReloadUpdateUserDefinedBus();
    }

    protected override bool InitializeParameters(DeviceDescription description)
    {
      return base.InitializeParameters(description);
    }

    protected override bool AllowDevice(uint manufacturerId, uint productCode, uint revisionNumber)
    {
      // The revision number plays no part in the check.
      return IsVaran(manufacturerId, productCode);
    }

    private static FDTEtherCATParameterSchema.Pdo GetPdo(IEnumerable<FDTEtherCATParameterSchema.Pdo> pdos, uint count)
    {
      foreach (FDTEtherCATParameterSchema.Pdo pdo in pdos)
      {
        // Takes the first PDO in the half-open range [count*64, (count+1)*64); count 2 accepts 128
        // to 191 bits.
        if (pdo.fdt_bitLength >= count * 64U && pdo.fdt_bitLength < (count + 1U) * 64U)
          return pdo;
      }
      return null;
    }

    private void VaranDtm_StateChanged(object sender, EventArgs e)
    {
      // oldState starts at the enum default, and the rebuild fires only on the move from active
      // parameterization to a finished hardware scan.
      if (this.oldState == DtmStates.ParameterizationActive && this.CurrentState == DtmStates.ParameterizationHAScanCompleted)
        this.UpdateUserDefinedBus();
      this.oldState = this.CurrentState;
    }

    private void Update(bool forInputs, FDTEtherCATParameterSchema.Pdo pdo)
    {
      // Inputs map to the Tx list and outputs to the Rx list.
      FDTEtherCATParameterSchema.Pdo[] pdoArray = forInputs ? this.UserDefinedBus.ecat_EtherCAT.TxPdoList : this.UserDefinedBus.ecat_EtherCAT.RxPdoList;
      Dictionary<ushort, bool> pdoAssignments = new Dictionary<ushort, bool>();
      foreach (FDTEtherCATParameterSchema.Pdo listedPdo in pdoArray)
        pdoAssignments.Add(listedPdo.odIndex, listedPdo == pdo);
      this.ChangePdoAssignment(pdoAssignments, !forInputs, true);
    }

    public override bool EthercatTransfer(IMergeableDtm dtm)
    {
      GenericVaranDeviceDtm varanDeviceDtm = dtm as GenericVaranDeviceDtm;
      // A non-VARAN DTM returns false before the base transfer runs.
      if (varanDeviceDtm == null)
        return false;
      this.WaitForParameterAccess();
      this.InputCount = varanDeviceDtm.InputCount;
      this.OutputCount = varanDeviceDtm.OutputCount;
      this.ReleaseParameterAccess(true);
      // The bus is rebuilt with the copied counts before the base EtherCAT transfer runs.
      this.UpdateUserDefinedBus();
      return base.EthercatTransfer(dtm);
    }

    public override EcDifferenceInformation GetEthercatDifferences(
      IMergeableDtm dtm,
      bool showPdos)
    {
      GenericVaranDeviceDtm varanDeviceDtm = dtm as GenericVaranDeviceDtm;
      if (varanDeviceDtm == null)
        return new EcDifferenceInformation();
      // PDO details are always requested off here, whatever showPdos says, and only the children
      // of the result are kept.
      EcDifferenceInformation etherCatDifferences = base.GetEthercatDifferences(dtm, false);
      EcDifferenceInformation differenceInformation = new EcDifferenceInformation();
      differenceInformation.EcChildren.AddRange(etherCatDifferences.EcChildren);
      // When either count differs, both the input and output rows are added, each holding this
      // DTM's size string and the other's.
      if ((int) this.inputCount != (int) varanDeviceDtm.inputCount || (int) this.OutputCount != (int) varanDeviceDtm.OutputCount)
      {
        EcDifferenceInformation group = differenceInformation.CreateGroup("Varan_settings", true);
        group.CreateGroup("Varan_settings_inputs", true).Add("Varan_settings_inputs", true, this.InputSizeAsString, varanDeviceDtm.InputSizeAsString);
        group.CreateGroup("Varan_settings_outputs", true).Add("Varan_settings_outputs", true, this.OutputSizeAsString, varanDeviceDtm.OutputSizeAsString);
      }
      differenceInformation.LocalizeStrings(this);
      return differenceInformation;
    }
  }
}

namespace BelneVel.Dtms.Varan.UserInterface
{
  [ToolboxItem(false)]
  [ComVisible(true)]
  [Guid("BF9F0427-C25B-4B94-9F01-FC0DDF0797CB")]
  public class GenericVaranDeviceDtmSettings : EtherCatDeviceSettings
  {
    private Base.UserInterface.IDtmTabPage varanSettingsTab;
    private Base.UserInterface.SimpleControls.IDtmComboBox inputsComboBox;
    private Base.UserInterface.SimpleControls.IDtmComboBox outputsComboBox;

    protected override void AttachToDtm(Base.Base.IDtmBase dtm)
    {
      base.AttachToDtm(dtm);
      // Binding by property name means the DTM must expose InputSizeAsString and
      // OutputSizeAsString. The combo boxes come from InitializeFields, which must run first.
      this.inputsComboBox.SetReference(dtm, dtm.GetType().GetProperty("InputSizeAsString"));
      this.outputsComboBox.SetReference(dtm, dtm.GetType().GetProperty("OutputSizeAsString"));
    }

    protected override void InitializeFields()
    {
      base.InitializeFields();
      this.varanSettingsTab = this.CreateTab("Varan_settings");
      this.varanSettingsTab.Create<Base.UserInterface.SimpleControls.IDtmCaption>("Varan_settings_inputs");
      this.inputsComboBox = this.varanSettingsTab.Create<Base.UserInterface.SimpleControls.IDtmComboBox>("Varan_settings_size");
      this.inputsComboBox.DtmToolTip = "Varan_settings_inputs_size_tooltip";
      // The list values are the exact strings the bound properties return and parse.
      this.inputsComboBox.SetValues(GenericVaranDeviceDtm.ValueList);
      this.varanSettingsTab.Create<Base.UserInterface.SimpleControls.IDtmCaption>("Varan_settings_outputs");
      // Inputs and outputs share the same label key but get different tooltips.
      this.outputsComboBox = this.varanSettingsTab.Create<Base.UserInterface.SimpleControls.IDtmComboBox>("Varan_settings_size");
      this.outputsComboBox.DtmToolTip = "Varan_settings_outputs_size_tooltip";
      this.outputsComboBox.SetValues(GenericVaranDeviceDtm.ValueList);
    }
  }
}
