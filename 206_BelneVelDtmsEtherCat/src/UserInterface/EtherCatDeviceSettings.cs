namespace BelneVel.Dtms.EtherCat.UserInterface
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using BelneVel.Dtms.Base.Attributes;
  using BelneVel.Dtms.Base.Base;
  using BelneVel.Dtms.Base.UserInterface;
  using BelneVel.Dtms.Base.UserInterface.SimpleControls;
  using BelneVel.Dtms.Common;
  using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;

  /// <summary>
  /// Settings of an EtherCat slave: the identification checks made when the bus starts (vendor,
  /// product code, revision) and the PDO table. Gateway and terminal DTMs derive from it and add
  /// their own tabs after these.
  /// </summary>
  [ToolboxItem(false)]
  [ComVisible(true)]
  [Guid("73CF0060-88DE-4CDA-88AF-FBF7D05A7F8E")]
  [Function(FdtStandardFunction.Configuration)]
  public class EtherCatDeviceSettings : DtmUserInterfaceBase
  {
    private IDtmTabPage generalTab;

    private IDtmCheckBox checkVendorCheckBox;

    private IDtmCheckBox checkProductCodeCheckBox;

    private IDtmComboBox checkRevisionComboBox;

    private IDtmTabPage processDataTab;

    /// <summary>
    /// Gets or sets whether PDOs may be dragged onto a temporary slave (generic slaves whose PDOs
    /// are put together by the user).
    /// </summary>
    public bool EnableTempSlaveSupport { get; set; }

    /// <summary>
    /// Gets the PDO table; null until the fields are initialized.
    /// </summary>
    protected ProcessDataTable ProcessDataTable { get; private set; }

    /// <summary>
    /// Gets the general settings the page edits (those of the attached slave).
    /// </summary>
    protected IEtherCatGeneralSettings GeneralSettings { get; private set; }

    /// <summary>
    /// Binds the identification checks to the slave's general settings and fills the PDO table.
    /// </summary>
    protected override void AttachToDtm(IDtmBase dtm)
    {
      this.UpdateData();
    }

    /// <inheritdoc />
    protected override void DetachFromDtm()
    {
      this.GeneralSettings = null;
    }

    /// <summary>
    /// Creates the general tab and the PDO tab.
    /// </summary>
    protected override void InitializeFields()
    {
      this.generalTab = this.CreateTab("ecat_ui_General");
      this.generalTab.Create<IDtmCaption>("ecat_ui_Identification");
      this.checkVendorCheckBox = this.generalTab.Create<IDtmCheckBox>("ecat_ui_CheckVendor");
      this.checkProductCodeCheckBox = this.generalTab.Create<IDtmCheckBox>("ecat_ui_CheckProductCode");
      this.checkRevisionComboBox = this.generalTab.Create<IDtmComboBox>("ecat_ui_CheckRevision");
      var checkTypes = new Dictionary<object, string>();
      foreach (ECheckType checkType in System.Enum.GetValues(typeof(ECheckType)))
      {
        checkTypes.Add(checkType, checkType.ToString());
      }

      this.checkRevisionComboBox.SetValues(checkTypes);

      this.processDataTab = this.CreateTab("ecat_ui_Pdo");
      this.ProcessDataTable = this.processDataTab.Create<ProcessDataTable>(null, System.Windows.Forms.DockStyle.Fill);
      this.ProcessDataTable.EnableTempSlaveSupport = this.EnableTempSlaveSupport;
    }

    /// <summary>
    /// Reads the slave's data into the fields again (after the slave or its children changed).
    /// </summary>
    protected virtual void UpdateData()
    {
      var dtm = this.Owner as GenericEtherCatDeviceDtm;
      if (dtm == null)
      {
        return;
      }

      this.GeneralSettings = dtm.GetGeneralSettings();
      if (this.GeneralSettings != null)
      {
        var settingsType = typeof(IEtherCatGeneralSettings);
        this.checkVendorCheckBox.SetReference(this.GeneralSettings, settingsType.GetProperty(nameof(IEtherCatGeneralSettings.CheckVendorId)));
        this.checkProductCodeCheckBox.SetReference(this.GeneralSettings, settingsType.GetProperty(nameof(IEtherCatGeneralSettings.CheckProductCode)));
        this.checkRevisionComboBox.SetReference(this.GeneralSettings, settingsType.GetProperty(nameof(IEtherCatGeneralSettings.CheckRevisionNumber)));
      }

      this.ProcessDataTable.EnableTempSlaveSupport = this.EnableTempSlaveSupport;
      this.ProcessDataTable.SetReference(dtm, null);
    }

    /// <summary>
    /// The controls have written their values; the slave is told its parameters changed.
    /// </summary>
    protected override void OnApply()
    {
      this.Owner?.ParameterChanged.Notify();
    }
  }
}
