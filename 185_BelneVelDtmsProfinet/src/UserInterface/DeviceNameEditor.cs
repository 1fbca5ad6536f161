/*
 * Shows a list of PROFINET devices as a grid, one row per OnlineDevice in Content, with the edited
 * (offline) name, IP, subnet and gateway beside the values read from the device (online). External
 * code fills Content and calls UpdateContent, which first drops rows whose device left Content and
 * then rewrites only the rows of devices flagged Refresh. User edits in regex cells flow back
 * through DeviceNameEditorTextChanged into the OnlineDevice held in the row Tag. A change to an IP
 * or subnet cell triggers the gateway cell of that row to validate again, because a gateway is
 * accepted only when it lies in the same subnet as the address. Modified and IsValid summarise the
 * refreshed devices and raise events on change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.DataGrid;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Resources;

namespace BelneVel.Dtms.Profinet.UserInterface
{
  internal class DeviceNameEditor : DataGridView, IDtmControl, IOwnedByDtm
  {
    /// <summary>
    /// A 1x1 bitmap used as an empty state image; all the bitmaps are static, so every editor
    /// instance shares them.
    /// </summary>
    internal static readonly Bitmap ImageEmpty = new Bitmap(1, 1);
    internal static readonly Bitmap ImageEdited = new Icon(DtmUserInterfaceBase.IconValidChanged, 16, 16).ToBitmap();
    internal static readonly Bitmap ImageInvalid = new Icon(DtmUserInterfaceBase.IconInvalid, 16, 16).ToBitmap();
    internal static readonly Bitmap ImageMissing = new Icon(ProfinetWrapperDtmResources.icon_Missing, 16, 16).ToBitmap();
    internal static readonly Bitmap ImageSignal = new Icon(ProfinetWrapperDtmResources.icon_Signaling, 16, 16).ToBitmap();
    internal static readonly Bitmap ImageAdded = new Icon(ProfinetWrapperDtmResources.icon_Added, 16, 16).ToBitmap();
    internal static readonly Bitmap ImageExists = new Icon(ProfinetWrapperDtmResources.icon_Existing, 16, 16).ToBitmap();

    /// <summary>
    /// Each device is linked to its grid row through OnlineDevice.Row, and the row links back
    /// through its Tag.
    /// </summary>
    internal readonly IList<OnlineDevice> Content = new List<OnlineDevice>();
    private readonly DataGridViewColumn imageColumn;
    private readonly DataGridViewColumn nameColumn;
    private readonly DataGridViewColumn macColumn;
    private readonly DataGridViewColumn typeColumn;
    private readonly DataGridViewColumn ipOnlineColumn;
    private readonly DataGridViewColumn ipOfflineColumn;
    private readonly DataGridViewColumn subnetOnlineColumn;
    private readonly DataGridViewColumn subnetOfflineColumn;
    private readonly DataGridViewColumn gatewayOnlineColumn;
    private readonly DataGridViewColumn gatewayOfflineColumn;
    private bool modified;
    private bool isValid;
    private bool isInitialized;

    /// <summary>
    /// Columns are added in the order of these calls, so column indexes run from the image column
    /// (0) to the online gateway column (9), which is the last column and is stretched by
    /// UpdateGridColumnsWidths.
    /// </summary>
    public DeviceNameEditor()
    {
      this.imageColumn = this.CreateColumn("CommDtm_Ui_State", true, ColumnType.ImageColumn, null);
      this.nameColumn = this.CreateColumn("CommDtm_Ui_Name", false, ColumnType.RegexTextColumn, ProfinetNameValidator.ProfinetStationNameRegex);
      this.ipOfflineColumn = this.CreateColumn("CommDtm_Ui_IPOffline", false, ColumnType.RegexTextColumn, RegularExpressions.IpAddress);
      this.ipOnlineColumn = this.CreateColumn("CommDtm_Ui_IPOnline", true, ColumnType.RegexTextColumn, RegularExpressions.IpAddress);
      this.typeColumn = this.CreateColumn("CommDtm_Ui_Type", true, ColumnType.TextColumn, null);
      this.macColumn = this.CreateColumn("CommDtm_Ui_Mac", true, ColumnType.TextColumn, null);
      this.subnetOfflineColumn = this.CreateColumn("CommDtm_Ui_SubnetOffline", false, ColumnType.RegexTextColumn, RegularExpressions.ProfinetSubnetMask);
      this.subnetOnlineColumn = this.CreateColumn("CommDtm_Ui_SubnetOnline", true, ColumnType.RegexTextColumn, RegularExpressions.ProfinetSubnetMask);
      this.gatewayOfflineColumn = this.CreateColumn("CommDtm_Ui_GatewayOffline", false, ColumnType.RegexTextColumn, RegularExpressions.IpAddress);
      this.gatewayOnlineColumn = this.CreateColumn("CommDtm_Ui_GatewayOnline", true, ColumnType.RegexTextColumn, RegularExpressions.IpAddress);
      // Must run after every column exists, since it casts the column templates and reads their
      // indexes.
      this.InitValidations();
      this.AllowUserToAddRows = false;
      this.AllowUserToDeleteRows = false;
      this.AllowUserToResizeColumns = true;
      this.AllowUserToOrderColumns = false;
      // Widths are fitted again on each resize; the first fit happens in UpdateContent.
      this.SizeChanged += (e, s) => this.UpdateGridColumnsWidths();
    }

    /// <summary>
    /// Hooks the IP and subnet template cells so a text change validates the gateway again, and
    /// installs gateway callbacks that check the gateway against its row's address and mask.
    /// </summary>
    private void InitValidations()
    {
      EventHandler validateOnlineGateway = this.ValidateOnlineGateway();
      EventHandler validateOfflineGateway = this.ValidateOfflineGateway();
      ((DataGridViewRegExCell) this.ipOnlineColumn.CellTemplate).TextChanged += validateOnlineGateway;
      ((DataGridViewRegExCell) this.ipOfflineColumn.CellTemplate).TextChanged += validateOfflineGateway;
      ((DataGridViewRegExCell) this.subnetOnlineColumn.CellTemplate).TextChanged += validateOnlineGateway;
      ((DataGridViewRegExCell) this.subnetOfflineColumn.CellTemplate).TextChanged += validateOfflineGateway;
      ((DataGridViewRegExCell) this.gatewayOnlineColumn.CellTemplate).ValidationCallback = sender =>
      {
        try
        {
          DataGridViewCellCollection cells = this.Rows[sender.RowIndex].Cells;
          // Every parse failure here (empty or malformed text, a null cell value, an IPv6 address
          // whose Address property throws) lands in the catch and marks the gateway invalid.
          long gateway = IPAddress.Parse(sender.Control.Text).Address;
          long address = DeviceNameEditor.ParseIP(cells, this.ipOnlineColumn.Index);
          long subnetMask = DeviceNameEditor.ParseIP(cells, this.subnetOnlineColumn.Index);
          return (address & subnetMask) == (gateway & subnetMask);
        }
        catch (Exception ex)
        {
          return false;
        }
      };
      ((DataGridViewRegExCell) this.gatewayOfflineColumn.CellTemplate).ValidationCallback = sender =>
      {
        try
        {
          DataGridViewCellCollection cells = this.Rows[sender.RowIndex].Cells;
          long gateway = IPAddress.Parse(sender.Control.Text).Address;
          long address = DeviceNameEditor.ParseIP(cells, this.ipOfflineColumn.Index);
          long subnetMask = DeviceNameEditor.ParseIP(cells, this.subnetOfflineColumn.Index);
          return (address & subnetMask) == (gateway & subnetMask);
        }
        catch (Exception ex)
        {
          return false;
        }
      };
    }

    private EventHandler ValidateOfflineGateway()
    {
      return new EventHandler(this.OfflineAddressTextChanged);
    }

    private EventHandler ValidateOnlineGateway()
    {
      return new EventHandler(this.OnlineAddressTextChanged);
    }

    public event EventHandler OnModifiedChanged;

    public event EventHandler OnIsValidChanged;

    public event EventHandler OnChanged;

    public bool Modified
    {
      get
      {
        return this.modified;
      }
      set
      {
        // The event fires only on a real change, so setting the same value again raises nothing.
        if (this.modified == value)
          return;
        this.modified = value;
        if (this.OnModifiedChanged == null)
          return;
        this.OnModifiedChanged(this, EventArgs.Empty);
      }
    }

    public IDtmBase Owner { get; set; }

    public bool IsValid
    {
      get
      {
        return this.isValid;
      }
      set
      {
        if (this.isValid == value)
          return;
        this.isValid = value;
        if (this.OnIsValidChanged == null)
          return;
        this.OnIsValidChanged(this, EventArgs.Empty);
      }
    }

    public string DtmName
    {
      set
      {
      }
    }

    public string DtmToolTip { get; set; }

    public string DtmUnit { get; set; }

    /// <summary>
    /// Owner must be set before this runs, because state tooltips are localised through it. Only
    /// devices with Refresh set feed anyModified and allValid; if none are flagged and no row was
    /// removed, the result is Modified false and IsValid true.
    /// </summary>
    public void UpdateContent()
    {
      bool anyModified = false;
      bool allValid = true;
      anyModified = this.IsRowsModified();
      foreach (OnlineDevice device in (IEnumerable<OnlineDevice>) this.Content)
      {
        if (device.Refresh)
        {
          // Reuses the device's existing row, or adds a new one the first time the device is
          // shown.
          device.Row = device.Row ?? this.Rows[this.Rows.Add()];
          DataGridViewRow row = device.Row;
          row.Tag = device;
          row.Cells[this.imageColumn.Index].Value = device.Image;
          row.Cells[this.imageColumn.Index].ToolTipText = this.Owner.GetLocalizedString(device.State);
          row.Cells[this.nameColumn.Index].Value = device.EditName.DisplayName;
          row.Cells[this.nameColumn.Index].ToolTipText = ((IProfinetNameOfStation) device.EditName).Punycode;
          this.SwitchDeviceState(device, row);
          row.Cells[this.typeColumn.Index].Value = device.Type;
          row.Cells[this.macColumn.Index].Value = device.PhysicalAddress.ToString();
          // Clearing the flag keeps later calls from rewriting this row until external code sets
          // it again.
          device.Refresh = false;
          anyModified |= device.Modified;
          allValid &= device.Valid;
        }
      }
      this.Modified = anyModified;
      this.IsValid = allValid;
      // Column widths are fitted once, after the first fill, so the preferred widths reflect real
      // cell content.
      if (this.isInitialized)
        return;
      this.isInitialized = true;
      this.UpdateGridColumnsWidths();
    }

    /// <summary>
    /// A configured device that is offline gets only its edited values, a virtual online device
    /// gets only its read values, and both of these branches leave cell styles as they are. Every
    /// other state fills both sides and highlights each pair that differs.
    /// </summary>
    private void SwitchDeviceState(OnlineDevice device, DataGridViewRow row)
    {
      switch (device.State)
      {
        case "ProfinetStateConfiguredDeviceOffline":
          row.Cells[this.ipOfflineColumn.Index].Value = device.EditIp;
          row.Cells[this.subnetOfflineColumn.Index].Value = device.EditSubnet;
          row.Cells[this.gatewayOfflineColumn.Index].Value = device.EditGateway;
          break;
        case "ProfinetStateVirtualDeviceOnline":
          row.Cells[this.ipOnlineColumn.Index].Value = device.Ip;
          row.Cells[this.subnetOnlineColumn.Index].Value = device.Subnet;
          row.Cells[this.gatewayOnlineColumn.Index].Value = device.Gateway;
          break;
        default:
          row.Cells[this.ipOfflineColumn.Index].Value = device.EditIp;
          row.Cells[this.ipOnlineColumn.Index].Value = device.Ip;
          if (device.EditIp == device.Ip.ToString())
          {
            this.ResetCellColors(row, this.ipOfflineColumn.Index);
            this.ResetCellColors(row, this.ipOnlineColumn.Index);
          }
          else
          {
            this.SetCellHighlight(row, this.ipOfflineColumn.Index);
            this.SetCellHighlight(row, this.ipOnlineColumn.Index);
          }
          row.Cells[this.subnetOfflineColumn.Index].Value = device.EditSubnet;
          row.Cells[this.subnetOnlineColumn.Index].Value = device.Subnet;
          if (device.EditSubnet == device.Subnet.ToString())
          {
            this.ResetCellColors(row, this.subnetOfflineColumn.Index);
            this.ResetCellColors(row, this.subnetOnlineColumn.Index);
          }
          else
          {
            this.SetCellHighlight(row, this.subnetOfflineColumn.Index);
            this.SetCellHighlight(row, this.subnetOnlineColumn.Index);
          }
          row.Cells[this.gatewayOfflineColumn.Index].Value = device.EditGateway;
          row.Cells[this.gatewayOnlineColumn.Index].Value = device.Gateway;
          if (device.EditGateway == device.Gateway.ToString())
          {
            this.ResetCellColors(row, this.gatewayOfflineColumn.Index);
            this.ResetCellColors(row, this.gatewayOnlineColumn.Index);
            break;
          }
          this.SetCellHighlight(row, this.gatewayOfflineColumn.Index);
          this.SetCellHighlight(row, this.gatewayOnlineColumn.Index);
          break;
      }
    }

    /// <summary>
    /// Walks the rows from last to first so that RemoveAt does not shift rows that are still to be
    /// checked. Returns true when at least one row was removed, which UpdateContent counts as a
    /// modification.
    /// </summary>
    private bool IsRowsModified()
    {
      bool rowsRemoved = false;
      for (int rowIndex = this.Rows.Count - 1; rowIndex >= 0; --rowIndex)
      {
        bool found = false;
        foreach (OnlineDevice content in (IEnumerable<OnlineDevice>) this.Content)
        {
          if (content.Row == this.Rows[rowIndex])
          {
            found = true;
            break;
          }
        }
        if (!found)
        {
          this.Rows.RemoveAt(rowIndex);
          rowsRemoved = true;
        }
      }
      return rowsRemoved;
    }

    private void ResetCellColors(DataGridViewRow row, int index)
    {
      // Restores the row's default style, which undoes SetCellHighlight.
      row.Cells[index].Style.BackColor = row.DefaultCellStyle.BackColor;
      row.Cells[index].Style.ForeColor = row.DefaultCellStyle.ForeColor;
    }

    private void SetCellHighlight(DataGridViewRow row, int index)
    {
      row.Cells[index].Style.BackColor = Color.DodgerBlue;
      row.Cells[index].Style.ForeColor = Color.White;
    }

    public void Apply()
    {
    }

    public void SetReference(object instance, System.Reflection.PropertyInfo property)
    {
      // This control cannot be bound to a property by reflection; every call throws.
      throw new NotSupportedException();
    }

    public void UpdateLocalizedStrings()
    {
      this.imageColumn.UpdateLocalizedCaption(this.Owner);
      this.ipOnlineColumn.UpdateLocalizedCaption(this.Owner);
      this.ipOfflineColumn.UpdateLocalizedCaption(this.Owner);
      this.nameColumn.UpdateLocalizedCaption(this.Owner);
      this.macColumn.UpdateLocalizedCaption(this.Owner);
      this.typeColumn.UpdateLocalizedCaption(this.Owner);
      this.subnetOnlineColumn.UpdateLocalizedCaption(this.Owner);
      this.subnetOfflineColumn.UpdateLocalizedCaption(this.Owner);
      this.gatewayOnlineColumn.UpdateLocalizedCaption(this.Owner);
      this.gatewayOfflineColumn.UpdateLocalizedCaption(this.Owner);
    }

    private static long ParseIP(DataGridViewCellCollection cells, int index)
    {
      // Throws if the cell value is null or not an address; both gateway callbacks catch this and
      // report invalid.
      return IPAddress.Parse(((DataGridViewRegExCell) cells[index]).Value.ToString()).Address;
    }

    /// <summary>
    /// Sets every column except the last to its preferred width plus one pixel of spacing, then
    /// gives the last column what remains. Example: control width 800 and nine columns preferring
    /// 80 each gives fittedWidth 9 × 81 = 729, so the last column gets 800 − 729 − 1 = 70.
    /// </summary>
    private void UpdateGridColumnsWidths()
    {
      int fittedWidth = 0;
      int index;
      for (index = 0; index < this.Columns.Count - 1; ++index)
      {
        DataGridViewColumn column = this.Columns[index];
        int preferredWidth = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
        column.Width = preferredWidth;
        fittedWidth += preferredWidth + 1;
      }
      this.Columns[index].Width = this.Width - fittedWidth - 1;
    }

    /// <summary>
    /// The heading becomes the column Name, and DeviceNameEditorTextChanged switches on that Name,
    /// so the keys passed here must match the names it checks.
    /// </summary>
    private DataGridViewColumn CreateColumn(
      string heading,
      bool readOnly,
      ColumnType columnType,
      Regex regex)
    {
      DataGridViewColumn regExTextColumn;
      switch (columnType)
      {
        case ColumnType.ComboBoxColumn:
          regExTextColumn = new DataGridViewComboBoxColumn();
          break;
        case ColumnType.ImageColumn:
          regExTextColumn = new DataGridViewImageColumn()
          {
            ImageLayout = DataGridViewImageCellLayout.Normal
          };
          break;
        case ColumnType.TextColumn:
          regExTextColumn = new DataGridViewTextBoxColumn();
          break;
        case ColumnType.RegexTextColumn:
          DataGridViewRegExColumn regExColumn = new DataGridViewRegExColumn();
          regExColumn.Regex = regex;
          // The template cell's Tag points back to its owning column.
          regExColumn.CellTemplate.Tag = regExColumn;
          ((DataGridViewRegExCell) regExColumn.CellTemplate).TextChanged += new EventHandler(this.DeviceNameEditorTextChanged);
          regExTextColumn = regExColumn;
          break;
        default:
          // Any ColumnType not listed above is rejected.
          throw new ArgumentException();
      }
      this.Columns.Add(regExTextColumn);
      if (readOnly)
        regExTextColumn.DefaultCellStyle.BackColor = Color.LightGray;
      regExTextColumn.Name = heading;
      regExTextColumn.ReadOnly = readOnly;
      return regExTextColumn;
    }

    /// <summary>
    /// Copies the edited text into the row's OnlineDevice together with a validity flag. The name
    /// is checked by ProfinetNameOfStation rather than by the control's regex result. Online
    /// columns are accepted and ignored, and any other column name throws
    /// InvalidOperationException.
    /// </summary>
    private void DeviceNameEditorTextChanged(object sender, EventArgs e)
    {
      DataGridViewRegExCell senderDtm = (DataGridViewRegExCell) sender;
      DataGridViewRegExEditControl control = senderDtm.Control;
      OnlineDevice tag = (OnlineDevice) this.Rows[senderDtm.RowIndex].Tag;
      string name = this.Columns[senderDtm.ColumnIndex].Name;
      switch (name)
      {
        case "CommDtm_Ui_Name":
          ProfinetNameOfStation profinetNameOfStation = new ProfinetNameOfStation(control.Text);
          tag.EditName = profinetNameOfStation;
          tag.NameValid = profinetNameOfStation.ValidationResult.IsValid;
          break;
        case "CommDtm_Ui_IPOffline":
          tag.EditIp = control.Text;
          tag.IpValid = control.IsTextValid;
          break;
        case "CommDtm_Ui_SubnetOffline":
          tag.EditSubnet = control.Text;
          tag.SubnetValid = control.IsTextValid;
          break;
        case "CommDtm_Ui_GatewayOffline":
          tag.EditGateway = control.Text;
          tag.GatewayValid = control.IsTextValid;
          break;
        default:
          if (!(name == "CommDtm_Ui_IPOnline") && !(name == "CommDtm_Ui_SubnetOnline") && !(name == "CommDtm_Ui_GatewayOnline"))
            throw new InvalidOperationException();
          break;
      }
    }

    /// <summary>
    /// Explicit interface member that forwards to the control's own Visible property.
    /// </summary>
    bool IDtmControl.Visible
    {
      get
      {
        return this.Visible;
      }
      set
      {
        this.Visible = value;
      }
    }

    /// <summary>
    /// The offline gateway validity depends on the offline IP and subnet, so it is checked again
    /// whenever either changes. Returns without action when the sender is not a regex cell, its row
    /// no longer exists, the row has no gateway cell, or that cell has no edit control.
    /// </summary>
    private void OfflineAddressTextChanged(object sender, EventArgs e)
    {
      DataGridViewRegExCell regExCell = sender as DataGridViewRegExCell;
      if (regExCell == null || this.Rows.Count <= regExCell.RowIndex)
        return;
      DataGridViewRow row = this.Rows[regExCell.RowIndex];
      if (row.Cells.Count <= this.gatewayOfflineColumn.Index)
        return;
      (row.Cells[this.gatewayOfflineColumn.Index] as DataGridViewRegExCell)?.Control?.Validate();
    }

    /// <summary>
    /// Same as OfflineAddressTextChanged, but for the online IP, subnet and gateway columns.
    /// </summary>
    private void OnlineAddressTextChanged(object sender, EventArgs e)
    {
      DataGridViewRegExCell regExCell = sender as DataGridViewRegExCell;
      if (regExCell == null || this.Rows.Count <= regExCell.RowIndex)
        return;
      DataGridViewRow row = this.Rows[regExCell.RowIndex];
      if (row.Cells.Count <= this.gatewayOnlineColumn.Index)
        return;
      (row.Cells[this.gatewayOnlineColumn.Index] as DataGridViewRegExCell)?.Control?.Validate();
    }
  }
}
