/*
 * Wizard page where the user picks one device controller and a directory, in either export or
 * import mode. The mode sets the labels, whether the RCS data check box shows, and which saved
 * directory is loaded from application settings; SaveLastPath writes the choices back. Any edit to
 * the text box, combo box or check box raises ValidityChanged, which the page itself handles by
 * recomputing the warning hint and which an owning filter can also listen to. Only path and
 * firmware problems make the page invalid; a non-empty export directory only produces a warning.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;

	using Syritia.Components;

	using BelneVel.Atoms.Device;

	using Properties;

	public class ControllerSelectionPage : VerifiableUserControl
	{
		readonly ICommonResourceService2 resourceService;

		PageMode mode;

		/// <summary>
		/// InitializeComponent must run first because the Mode setter writes to the title, label,
		/// check box and text box it creates.
		/// </summary>
		public ControllerSelectionPage(IList<IDeviceController> deviceControllers, PageMode mode, ICommonResourceService2 resourceService)
		{
			InitializeComponent();
			this.Mode = mode;
			this.resourceService = resourceService;

			foreach (IDeviceController deviceController in deviceControllers)
			{
				this.controllerComboBox.Items.Add(deviceController);
			}

			// The combo box is sorted, so the preselected item is the first controller in the
			// given list, not necessarily the top entry shown. With an empty list nothing is
			// selected and SelectedController is null.
			if (deviceControllers.Any())
			{
				this.controllerComboBox.SelectedItem = deviceControllers.First();
			}

			// Setting SelectedItem above already raised validity changes before this handler was
			// attached, so the hint is computed explicitly on the next line to show the initial
			// state.
			this.ValidityChanged += this.OnValidityChanged;

			this.ShowInvalidFilterHint();
		}

		public bool ExportRCSData
		{
			get { return this.exportRCSDataCheckBox.Checked; }
			set { this.exportRCSDataCheckBox.Checked = value; }
		}

		public PageMode Mode
		{
			get
			{
				return this.mode;
			}

			set
			{
				// Returns early on an unchanged value, so labels and settings are applied only
				// when the mode actually changes.
				if (value == this.mode)
				{
					return;
				}

				this.mode = value;

				// Reload discards unsaved in-memory settings, so the directory and check box
				// reflect what was last saved.
				Properties.Settings.Default.Reload();

				if (this.mode == PageMode.Export)
				{
					this.title.Text = Resources.SelectExportController;
					this.targetDirectoryLabel.Text = Resources.DirectoryLabelExportText;
					this.ShowRCSDataCheckBox = true;
					this.ExportRCSData = Properties.Settings.Default.ExportRCSData;
					this.SelectedDirectory = Properties.Settings.Default.LastExportDirectory;
				}
				else if (this.mode == PageMode.Import)
				{
					this.title.Text = Resources.SelectImportController;
					this.targetDirectoryLabel.Text = Resources.DirectoryLabelImportText;
					this.ShowRCSDataCheckBox = false;
					this.SelectedDirectory = Properties.Settings.Default.LastImportDirectory;
				}
			}
		}

		/// <summary>
		/// Always true, so every import runs the back-to-model step and SaveLastPath stores true.
		/// </summary>
		public bool RunBackToModel => true;

		public IDeviceController SelectedController => (IDeviceController)this.controllerComboBox.SelectedItem;

		public string SelectedDirectory
		{
			get { return this.directoryNameTextbox.Text; }
			set { this.directoryNameTextbox.Text = value; }
		}

		public bool ShowRCSDataCheckBox
		{
			get
			{
				return this.exportRCSDataCheckBox.Visible;
			}

			set
			{
				this.exportRCSDataCheckBox.Visible = value;
			}
		}

		public override bool IsPageValid()
		{
			return this.IsPageValid(out _);
		}

		/// <summary>
		/// Export stores the directory and check box state, and import stores the directory and
		/// RunBackToModel. Any failure while saving is swallowed, so finishing the wizard is not
		/// interrupted.
		/// </summary>
		public void SaveLastPath()
		{
			try
			{
				if (this.Mode == PageMode.Export)
				{
					Properties.Settings.Default.LastExportDirectory = this.SelectedDirectory;
					Properties.Settings.Default.ExportRCSData = this.ExportRCSData;
				}
				else
				{
					Properties.Settings.Default.LastImportDirectory = this.SelectedDirectory;
					Properties.Settings.Default.RunBackToModel = this.RunBackToModel;
				}

				Properties.Settings.Default.Save();
			}
			catch
			{
			}
		}

		void BrowseButtonClick(object sender, EventArgs e)
		{
			// The dialog is preselected only with an existing directory; otherwise it opens at its
			// default location.
			if (System.IO.Directory.Exists(this.SelectedDirectory))
			{
				this.folderBrowserDialog.SelectedPath = this.SelectedDirectory;
			}

			if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				this.directoryNameTextbox.Text = this.folderBrowserDialog.SelectedPath;
			}
		}

		/// <summary>
		/// Tries a 32×32 icon first and falls back to the service's default size. Returns null when
		/// there is no resource service or no icon.
		/// </summary>
		System.Drawing.Bitmap GetIcon(string name)
		{
			if (this.resourceService == null)
			{
				return null;
			}

			System.Drawing.Icon icon = this.resourceService.GetIcon(name, 32, 32) ?? this.resourceService.GetIcon(name);
			if (icon != null)
			{
				return icon.ToBitmap();
			}

			return null;
		}

		/// <summary>
		/// Collects one hint per failed check. With two or more hints each becomes "- hint" plus a
		/// new line, e.g. "- A\n- B\n", which is trimmed to "- A\n- B"; a single hint stays
		/// unprefixed. Only the path and firmware checks affect the result, so a non-empty
		/// directory warns without blocking.
		/// </summary>
		bool IsPageValid(out string hint)
		{
			var hints = new List<string>();
			bool validPath = this.IsPathValid();
			if (!validPath)
			{
				hints.Add(Resources.FileExportFilter_SelectedDirectoryInvalid);
			}

			bool validFirmware = this.IsFirmwareVersionValid();
			if (!validFirmware)
			{
				hints.Add(Resources.FileExportFilter_ControllerFirmwareVersionInvalid);
			}

			if (!this.IsDirectoryValid())
			{
				hints.Add(Resources.FileExportFilter_DirectoryNotEmpty);
			}

			var stringBuilder = new StringBuilder();
			string messageFormat = hints.Count > 1 ? "- {0}" + Environment.NewLine : "{0}";
			hints.ForEach(h => stringBuilder.AppendFormat(messageFormat, h));
			hint = stringBuilder.ToString().Trim();
			return validPath & validFirmware;
		}

		/// <summary>
		/// Requires an absolute path. An empty or relative path, or one DirectoryInfo rejects by
		/// throwing, counts as invalid.
		/// </summary>
		bool IsPathValid()
		{
			try
			{
				if (!System.IO.Path.IsPathRooted(this.SelectedDirectory))
				{
					return false;
				}

				return !string.IsNullOrEmpty((new System.IO.DirectoryInfo(this.SelectedDirectory)).FullName);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Import never needs a firmware version. Export needs one only when RCS data is exported,
		/// and a missing controller then fails the check.
		/// </summary>
		bool IsFirmwareVersionValid()
		{
			if (this.Mode != PageMode.Export)
			{
				return true;
			}

			return !this.ExportRCSData || !string.IsNullOrEmpty(this.SelectedController?.FirmwareVersion);
		}

		/// <summary>
		/// Valid when not exporting, when the path is empty, when the directory does not exist yet,
		/// or when it holds no files and no subdirectories. Any exception counts as valid; an
		/// invalid path is then reported by IsPathValid instead.
		/// </summary>
		bool IsDirectoryValid()
		{
			try
			{
				if (this.Mode != PageMode.Export)
				{
					return true;
				}

				if (string.IsNullOrEmpty(this.SelectedDirectory))
				{
					return true;
				}

				var directory = new System.IO.DirectoryInfo(this.SelectedDirectory);
				return !directory.Exists || !directory.GetFiles().Any() && !directory.GetDirectories().Any();
			}
			catch (Exception)
			{
				return true;
			}
		}

		/// <summary>
		/// Wired to the text box, combo box and check box change events, so each edit reaches both
		/// this page's hint and any outside listener.
		/// </summary>
		void OnFilterChanged(object sender, EventArgs e)
		{
			this.FireValidityChanged();
		}

		void OnValidityChanged(object sender, EventArgs e)
		{
			this.ShowInvalidFilterHint();
		}

		/// <summary>
		/// The warning icon is fetched on the first warning and reused on later calls. With no
		/// hint, both the icon and the label are hidden.
		/// </summary>
		void ShowInvalidFilterHint()
		{
			this.IsPageValid(out string hint);
			if (string.IsNullOrEmpty(hint))
			{
				this.warningIcon.Visible = false;
				this.warningLabel.Visible = false;
				return;
			}

			this.warningIcon.Image = this.warningIcon.Image ?? this.GetIcon("WindowWarning.Icon");
			this.warningLabel.Text = hint;
			this.warningIcon.Visible = true;
			this.warningLabel.Visible = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Designer code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControllerSelectionPage));
            this.targetDirectoryLabel = new System.Windows.Forms.Label();
            this.directoryNameTextbox = new System.Windows.Forms.TextBox();
            this.browsebutton = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.controllerComboBox = new System.Windows.Forms.ComboBox();
            this.controllerLabel = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.exportRCSDataCheckBox = new System.Windows.Forms.CheckBox();
            this.warningLabel = new System.Windows.Forms.Label();
            this.warningIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // targetDirectoryLabel
            // 
            resources.ApplyResources(this.targetDirectoryLabel, "targetDirectoryLabel");
            this.targetDirectoryLabel.Name = "targetDirectoryLabel";
            // 
            // directoryNameTextbox
            // 
            this.directoryNameTextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.directoryNameTextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            resources.ApplyResources(this.directoryNameTextbox, "directoryNameTextbox");
            this.directoryNameTextbox.Name = "directoryNameTextbox";
            this.directoryNameTextbox.TextChanged += new System.EventHandler(this.OnFilterChanged);
            // 
            // browsebutton
            // 
            resources.ApplyResources(this.browsebutton, "browsebutton");
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += new System.EventHandler(this.BrowseButtonClick);
            // 
            // controllerComboBox
            // 
            this.controllerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.controllerComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.controllerComboBox, "controllerComboBox");
            this.controllerComboBox.Name = "controllerComboBox";
            this.controllerComboBox.Sorted = true;
            this.controllerComboBox.SelectedValueChanged += new System.EventHandler(this.OnFilterChanged);
            // 
            // controllerLabel
            // 
            resources.ApplyResources(this.controllerLabel, "controllerLabel");
            this.controllerLabel.Name = "controllerLabel";
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            this.title.UseCompatibleTextRendering = true;
            // 
            // exportRCSDataCheckBox
            // 
            resources.ApplyResources(this.exportRCSDataCheckBox, "exportRCSDataCheckBox");
            this.exportRCSDataCheckBox.Name = "exportRCSDataCheckBox";
            this.exportRCSDataCheckBox.UseVisualStyleBackColor = true;
            this.exportRCSDataCheckBox.CheckedChanged += new System.EventHandler(this.OnFilterChanged);
            // 
            // warningLabel
            // 
            resources.ApplyResources(this.warningLabel, "warningLabel");
            this.warningLabel.Name = "warningLabel";
            // 
            // warningIcon
            // 
            resources.ApplyResources(this.warningIcon, "warningIcon");
            this.warningIcon.Name = "warningIcon";
            this.warningIcon.TabStop = false;
            // 
            // ControllerSelectionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.warningIcon);
            this.Controls.Add(this.exportRCSDataCheckBox);
            this.Controls.Add(this.title);
            this.Controls.Add(this.controllerComboBox);
            this.Controls.Add(this.controllerLabel);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.directoryNameTextbox);
            this.Controls.Add(this.targetDirectoryLabel);
            this.Name = "ControllerSelectionPage";
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        private IContainer components;
        private Label targetDirectoryLabel;
        private TextBox directoryNameTextbox;
        private Button browsebutton;
        private FolderBrowserDialog folderBrowserDialog;
        private ComboBox controllerComboBox;
        private Label controllerLabel;
        private Label title;
        private CheckBox exportRCSDataCheckBox;
        private Label warningLabel;
        private PictureBox warningIcon;
        #endregion
    }
}
