/*
 * Shows the slave devices of a DeviceNet master gateway as an editable grid and writes the edits
 * back to the gateway DTM. SetReference builds one DevicenetMasterSettingsModel per row from the
 * gateway and subscribes to each row's PropertyChanged. Edits to the name, MAC id or active flag
 * then recompute Modified, and MAC id edits also re-run validation of the linked master MAC id
 * field. That validation, through ValidateMasterMacId and Validate, marks rows invalid when their
 * MAC id is shared with another row or equals the master's, and sets IsValid for the whole table.
 * Apply copies the rows into a dictionary keyed by system tag, stores it on the gateway and clears
 * Modified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common.Devicenet;

namespace BelneVel.Dtms.Devicenet.UserInterface
{
    /// <summary>
    /// Grid control that binds to a list of DevicenetMasterSettingsModel; its four columns are
    /// declared by hand and each binds to a model property through DataPropertyName.
    /// </summary>
    [ToolboxItem(false)]
    internal sealed class DevicenetMasterSettingsTable : DataGridView, IDtmControl, IOwnedByDtm
    {
        #region Fields

        /// <summary>
        /// Aggregate validity of all rows, last set by Validate or by the IsValid setter.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// True while at least one bound row reports Modified; Apply resets it to false.
        /// </summary>
        private bool modified;

        /// <summary>
        /// The master MAC id input whose ValidationCallback this table owns while it is assigned.
        /// </summary>
        private IDtmEditField macIdEditField;

        #endregion

        #region Constructors and Destructors

        public DevicenetMasterSettingsTable()
        {
            Dock = DockStyle.Fill;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeRows = false;
            AllowUserToResizeColumns = true;
            AutoGenerateColumns = false;
            RowHeadersVisible = false;
            DoubleBuffered = true;

            modified = false;
            isValid = true;

            // Read-only icon column bound to the model's Image property, kept narrow by sizing it
            // to its cells.
            DataGridViewImageColumn icon = new DataGridViewImageColumn
            {
                DataPropertyName = "Image",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                Resizable = DataGridViewTriState.False
            };
            icon.DefaultCellStyle.BackColor = Color.LightGray;
            Columns.Add(icon);

            // Only the device name column fills the remaining width; the other columns size to
            // their content.
            var systemTagCell = new DataGridViewTextBoxColumn
            {
                Name = "ecat_devicenet_slave_DeviceName",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                DataPropertyName = "DeviceName",
                Resizable = DataGridViewTriState.False
            };
            Columns.Add(systemTagCell);

            var macIdCell = new DataGridViewTextBoxColumn
            {
                Name = "ecat_devicnet_slave_MacId",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                DataPropertyName = "MacId",
                Resizable = DataGridViewTriState.False
            };
            Columns.Add(macIdCell);

            // Checkbox column for IsActive; OnCellClick lets a single click toggle it.
            Columns.Add(
                new DataGridViewCheckBoxColumn
                {
                    Name = "ecat_devicenet_slave_IsActive",
                    DataPropertyName = "IsActive",
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                    Resizable = DataGridViewTriState.False
                });
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Declared for IDtmControl; nothing in this class raises it.
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// Raised only when IsValid actually changes value, not on every validation.
        /// </summary>
        public event EventHandler OnIsValidChanged;

        public event EventHandler OnModifiedChanged;

        #endregion

        #region Public Properties

        public string DtmName { get; set; }

        public string DtmToolTip { get; set; }

        public string DtmUnit { get; set; }

        /// <summary>
        /// Swapping the field moves the validation hook: the old field loses its callback, so only
        /// one field at a time validates against this table.
        /// </summary>
        internal IDtmEditField MacIdEditField
        {
            get { return macIdEditField; }
            set
            {
                if (macIdEditField != null)
                {
                    macIdEditField.ValidationCallback = null;
                }
                macIdEditField = value;
                if (macIdEditField != null)
                {
                    macIdEditField.ValidationCallback = ValidateMasterMacId;
                }
            }
        }

        /// <summary>
        /// A disabled field always passes, and the rows are still rechecked with -1, a value no
        /// ushort MAC id can equal. Text that is not an integer, or lies outside 0 to 63, fails and
        /// also rechecks the rows with -1. Otherwise the result depends on whether any slave
        /// already uses that MAC id.
        /// </summary>
        private bool ValidateMasterMacId(IDtmEditField sender)
        {
            if (!sender.Enabled)
            {
                Validate(-1);
                return true;
            }
            int macId;
            if (!int.TryParse(sender.Text, out macId))
            {
                Validate(-1);
                return false;
            }
            if (macId < 0 || macId > 63)
            {
                Validate(-1);
                return false;
            }
            return Validate(macId);
        }

        /// <summary>
        /// Returns false when any slave uses masterMacId, and as a side effect sets each row's
        /// IsValid and the table's IsValid. If DataSource is not a list of models, both results
        /// stay true.
        /// </summary>
        private bool Validate(int masterMacId)
        {
            bool validMasterMacId = true;
            bool valid = true;
            IList<DevicenetMasterSettingsModel> settings = DataSource as IList<DevicenetMasterSettingsModel>;
            if (settings != null)
            {
                // Maps each MAC id to true if it occurs once and to false if it occurs again, e.g.
                // ids 3, 3, 5 give {3: false, 5: true}.
                Dictionary<ushort, bool> tagList = new Dictionary<ushort, bool>();
                foreach (DevicenetMasterSettingsModel modelSetting in settings)
                {
                    if (tagList.ContainsKey(modelSetting.MacId))
                    {
                        tagList[modelSetting.MacId] = false;
                    }
                    else
                    {
                        tagList.Add(modelSetting.MacId, true);
                    }
                }
                foreach (DevicenetMasterSettingsModel deviceSetting in settings)
                {
                    deviceSetting.CheckIsValid();
                    // The row's own check runs first; the row then stays valid only if its id is
                    // unique and differs from the master's. With ids 3, 3, 5 and master 5, all
                    // three rows become invalid.
                    deviceSetting.IsValid = deviceSetting.IsValid && (tagList[deviceSetting.MacId] && deviceSetting.MacId != masterMacId);
                    validMasterMacId = validMasterMacId && deviceSetting.MacId != masterMacId;
                    valid = valid && deviceSetting.IsValid;
                }
            }
            IsValid = valid;
            return validMasterMacId;
        }

        /// <summary>
        /// Setting the same value again is a no-op and raises no event.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    if (OnIsValidChanged != null)
                    {
                        OnIsValidChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Raises OnModifiedChanged only on an actual change; the early return skips the event
        /// otherwise.
        /// </summary>
        public bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                if (value == modified)
                {
                    return;
                }

                modified = value;
                if (OnModifiedChanged != null)
                {
                    OnModifiedChanged(this, EventArgs.Empty);
                }
            }
        }

        public IDtmBase Owner { get; set; }

        #endregion

        #region Public methods and operators
        /// <summary>
        /// DataSource must be the model list set by SetReference, and Owner must be an
        /// EtherCatDevicenetMasterGatewayDtm, or the casts throw.
        /// </summary>
        public void Apply()
        {
            IEnumerable<DevicenetMasterSettingsModel> deviceSettings = (IEnumerable<DevicenetMasterSettingsModel>)DataSource;
            Dictionary<string, DevicenetDeviceSetting> settings = new Dictionary<string, DevicenetDeviceSetting>();
            foreach (DevicenetMasterSettingsModel modelSetting in deviceSettings)
            {
                // Dictionary.Add throws on a repeated key, so each row's SystemTag must be
                // distinct. Device names are stored trimmed of surrounding whitespace.
                settings.Add(
                    modelSetting.SystemTag,
                    new DevicenetDeviceSetting
                    {
                        DeviceName = modelSetting.DeviceName.Trim(),
                        MacId = modelSetting.MacId,
                        IsActive = modelSetting.IsActive
                    });
            }
            EtherCatDevicenetMasterGatewayDtm dtm = (EtherCatDevicenetMasterGatewayDtm)Owner;
            dtm.DeviceSettings = settings;
            // Reports the new settings through the owner's ParameterChanged before the table is
            // marked unmodified.
            Owner.ParameterChanged.Notify();

            Modified = false;
        }

        /// <summary>
        /// Handlers are removed from the previous rows before the new list is bound, so old models
        /// no longer update this table's Modified state.
        /// </summary>
        public void SetReference(object instance, PropertyInfo property)
        {
            IList<DevicenetMasterSettingsModel> settings = (IList<DevicenetMasterSettingsModel>)DataSource;
            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    setting.PropertyChanged -= ProfibusSettingPropertyChanged;
                }
            }
            var value = DevicenetMasterSettingsModel.Create((EtherCatDevicenetMasterGatewayDtm)instance);
            foreach (var setting in value)
            {
                setting.PropertyChanged += ProfibusSettingPropertyChanged;
            }

            DataSource = value;
        }

        public void UpdateLocalizedStrings()
        {
            foreach (DataGridViewColumn column in Columns)
            {
                column.UpdateLocalizedCaption(Owner);
            }
        }

        /// <summary>
        /// A click on a header (index below 0) is ignored.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);

            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewCheckBoxCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewCheckBoxCell;
            if (cell != null)
            {
                // If the grid has already flipped this checkbox as the current dirty cell, EndEdit
                // only commits that change and the value is not flipped a second time. Otherwise
                // the click flips it here, so one click is always one toggle.
                bool toggledByGrid = IsCurrentCellDirty && CurrentCell == cell;
                EndEdit();
                if (!cell.ReadOnly && !toggledByGrid)
                {
                    cell.Value = !((bool)cell.Value);
                }
            }
        }

        /// <summary>
        /// A value the grid cannot convert marks its row invalid and cancels the edit. Passing
        /// false to the base keeps the default error dialog from appearing.
        /// </summary>
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            IList<DevicenetMasterSettingsModel> settings = (IList<DevicenetMasterSettingsModel>)DataSource;
            settings[e.RowIndex].IsValid = false;
            e.Cancel = true;
            base.OnDataError(false, e);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reacts only to the three edited columns. A MAC id change re-runs the master field's
        /// validation, which rechecks duplicates in every row. Modified is then set to true if any
        /// row reports Modified.
        /// </summary>
        private void ProfibusSettingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "DeviceName" && e.PropertyName != "MacId" && e.PropertyName != "IsActive")
            {
                return;
            }

            IList<DevicenetMasterSettingsModel> settings = (IList<DevicenetMasterSettingsModel>)DataSource;

            bool isModified = false;
            if( e.PropertyName == "MacId" && MacIdEditField != null )
            {
                MacIdEditField.ValidateData();
            }

            foreach (DevicenetMasterSettingsModel setting in settings)
            {
                isModified = isModified || setting.Modified;
            }
            Modified = isModified;
        }

        /// <summary>
        /// Explicit IDtmControl member that forwards to the control's own Visible property.
        /// </summary>
        bool IDtmControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        #endregion
    }
}
