namespace BelneVel.Dtms.EtherCat.UserInterface
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Reflection;
  using System.Windows.Forms;
  using BelneVel.Dtms.Base.Base;
  using BelneVel.Dtms.Base.Interfaces;
  using BelneVel.Dtms.Base.UserInterface;
  using BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects;

  /// <summary>
  /// The PDO table of a slave: one row per process data object with its index, name, direction,
  /// sync manager and whether it is assigned. Unticking a PDO asks the slave DTM to deactivate it
  /// (<see cref="GenericEtherCatDeviceDtm.OnActivatePdo"/>); the sync manager is written to the PDO.
  /// </summary>
  [ToolboxItem(false)]
  public class ProcessDataTable : DataGridView, IDtmControl, IOwnedByDtm
  {
    private readonly List<Row> rows = new List<Row>();

    private bool modified;

    public ProcessDataTable()
    {
      this.Dock = DockStyle.Fill;
      this.AllowUserToAddRows = false;
      this.AllowUserToDeleteRows = false;
      this.AutoGenerateColumns = false;
      this.RowHeadersVisible = false;
      this.Columns.Add(new DataGridViewCheckBoxColumn { Name = "ecat_ui_Enable", DataPropertyName = nameof(Row.Assigned), AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
      this.Columns.Add(new DataGridViewTextBoxColumn { Name = "ecat_ui_Index", DataPropertyName = nameof(Row.IndexText), ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
      this.Columns.Add(new DataGridViewTextBoxColumn { Name = "ecat_ui_Name", DataPropertyName = nameof(Row.Name), ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
      this.Columns.Add(new DataGridViewTextBoxColumn { Name = "ecat_ui_Direction", DataPropertyName = nameof(Row.Direction), ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
      this.Columns.Add(new DataGridViewTextBoxColumn { Name = "ecat_ui_SyncManager", DataPropertyName = nameof(Row.SyncManager), AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
    }

    public event EventHandler OnChanged;

    public event EventHandler OnIsValidChanged;

    public event EventHandler OnModifiedChanged;

    public string DtmName { get; set; }

    public string DtmToolTip { get; set; }

    public string DtmUnit { get; set; }

    /// <summary>
    /// Gets or sets whether PDOs may be dragged onto a temporary slave.
    /// </summary>
    public bool EnableTempSlaveSupport
    {
      get => this.AllowDrop;
      set => this.AllowDrop = value;
    }

    public bool IsValid => true;

    public bool Modified
    {
      get => this.modified;
      private set
      {
        if (this.modified == value)
        {
          return;
        }

        this.modified = value;
        this.OnModifiedChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public IDtmBase Owner { get; set; }

    bool IDtmControl.Visible
    {
      get => this.Visible;
      set => this.Visible = value;
    }

    /// <summary>
    /// Writes the changed rows to the slave: sync managers to their PDOs, assignment changes
    /// through the DTM (which refuses a PDO it cannot switch; the row then shows its old state).
    /// </summary>
    public void Apply()
    {
      var dtm = this.Owner as GenericEtherCatDeviceDtm;
      foreach (var row in this.rows.Where(r => r.Changed))
      {
        row.Pdo.SyncManager = row.SyncManager;
        var wasAssigned = IsAssigned(row.Pdo);
        if (dtm != null && row.Assigned != wasAssigned && !dtm.OnActivatePdo(row.Pdo.Index, row.Assigned))
        {
          row.Assigned = wasAssigned;
        }

        row.Changed = false;
      }

      this.Modified = false;
      this.Refresh();
    }

    /// <summary>
    /// Fills the table from the PDOs of the slave DTM given as <paramref name="instance"/>.
    /// </summary>
    public void SetReference(object instance, PropertyInfo property)
    {
      this.rows.Clear();
      var dtm = instance as GenericEtherCatDeviceDtm;
      if (dtm != null)
      {
        this.rows.AddRange(dtm.GetProcessDataObjects().Select(pdo => new Row(pdo)));
      }

      this.DataSource = null;
      this.DataSource = new BindingList<Row>(this.rows);
      this.Modified = false;
    }

    public void UpdateLocalizedStrings()
    {
      foreach (DataGridViewColumn column in this.Columns)
      {
        column.UpdateLocalizedCaption(this.Owner);
      }
    }

    /// <inheritdoc />
    protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
    {
      base.OnCellValueChanged(e);
      if (e.RowIndex < 0 || e.RowIndex >= this.rows.Count)
      {
        return;
      }

      this.rows[e.RowIndex].Changed = true;
      this.Modified = true;
      this.OnChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A PDO is in the process image when it is enabled or assigned to a sync manager.
    /// </summary>
    private static bool IsAssigned(IProcessDataObject pdo)
    {
      return pdo.Assignment == PdoAssignment.Enabled || pdo.Assignment == PdoAssignment.Fixed;
    }

    /// <summary>
    /// One PDO as a row of the table.
    /// </summary>
    private sealed class Row
    {
      public Row(IProcessDataObject pdo)
      {
        this.Pdo = pdo;
        this.Assigned = IsAssigned(pdo);
        this.SyncManager = pdo.SyncManager;
      }

      public IProcessDataObject Pdo { get; }

      public bool Assigned { get; set; }

      public string IndexText => "#x" + this.Pdo.Index.ToString("X4");

      public string Name => this.Pdo.Name;

      public SynchManagerType Direction => this.Pdo.SynchManagerType;

      public byte? SyncManager { get; set; }

      public bool Changed { get; set; }
    }
  }
}
