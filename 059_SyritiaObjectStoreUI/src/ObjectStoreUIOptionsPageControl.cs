/*
 * Options page that loads the object store UI configuration and the object store configuration
 * from the host's services, shows their directories and startup mode in text boxes and a group of
 * radio buttons, and writes edits back. Initialize must run before Apply: it fills the two
 * configuration fields, or disables the control when either service or its configuration is
 * missing. Apply does nothing while uiConfiguration is null. Apply copies the directories into
 * both objects but persists only the UI configuration.
 */
namespace Syritia.ObjectStoreUI
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using Syritia.Components;
	using Syritia.ObjectStore;
	using Syritia.UIFramework;

	/// <summary>
	/// Optionsseite für die Verzeichnis- und Starteinstellungen der Solutions.
	/// </summary>
	public class ObjectStoreUIOptionsPageControl : System.Windows.Forms.UserControl, ISyritiaOptionsPage
	{
		/// <summary>
		/// Set only by Initialize; null means initialization did not succeed, and Apply uses it as
		/// its guard.
		/// </summary>
		private ObjectStoreUIConfiguration uiConfiguration = null;
		/// <summary>
		/// Assigned together with uiConfiguration, so Apply relies on it being non-null whenever
		/// uiConfiguration is.
		/// </summary>
		private ObjectStoreConfiguration configuration = null;

		public ObjectStoreUIOptionsPageControl()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		#region ISyritiaOptionsPage Members

		/// <summary>
		/// Forwards to the inherited container validation and hands its result to the options host.
		/// </summary>
		bool ISyritiaOptionsPage.Validate()
		{
			return this.Validate();
		}

		public bool CanHelp()
		{
			return false;
		}

		public void Help()
		{
		}

		public void Initialize()
		{
			// Needs the control to be sited by the host first; both services come from the site's
			// service provider.
			IObjectStoreUI2 atoUI = (IObjectStoreUI2)this.Site.GetService(typeof(IObjectStoreUI2));
			IObjectStore atoStore = (IObjectStore)this.Site.GetService(typeof(IObjectStore));
			if (atoUI == null || atoStore == null || atoUI.Configuration == null || atoStore.Configuration == null)
			{
				this.Enabled = false;
			}
			else
			{
				this.uiConfiguration = atoUI.Configuration;
				this.configuration = atoStore.Configuration;
				this.textBoxCatalogs.Text = this.uiConfiguration.DefaultCatalogDirectory;
				this.textBoxSolution.Text = this.uiConfiguration.DefaultSolutionDirectory;
				// Any value not listed, NewSolution included, checks the new-solution button, so
				// one button in the group always starts checked.
				switch (this.uiConfiguration.SolutionStartup)
				{
					case SolutionStartup.Empty:
						this.checkBoxEmpty.Checked = true;
						break;
					case SolutionStartup.OpenLastOpenedSolutionOrNewSolution:
						this.checkBoxOpenLastOpenedSolutionOrNewSolution.Checked = true;
						break;
					case SolutionStartup.OpenLastOpenedSolutionOrEmpty:
						this.checkBoxOpenLastOpenedSolutionOrEmpty.Checked = true;
						break;
					default:
						this.checkBoxNewSolution.Checked = true;
						break;
				}
			}
		}

		public void Apply()
		{
			if (this.uiConfiguration != null)
			{
				// The UI configuration's setters expand a leading
				// "%Environment.SpecialFolder.Name%" into the real folder path, so the stored
				// value can differ from the typed text.
				this.uiConfiguration.DefaultCatalogDirectory = this.textBoxCatalogs.Text;
				this.configuration.DefaultCatalogDirectory = this.textBoxCatalogs.Text;
				this.uiConfiguration.DefaultSolutionDirectory = this.textBoxSolution.Text;
				this.configuration.DefaultSolutionDirectory = this.textBoxSolution.Text;
				// Checks the buttons in the same order as Initialize maps them; when none is
				// checked the mode falls back to NewSolution.
				if (this.checkBoxEmpty.Checked)
				{
					this.uiConfiguration.SolutionStartup = SolutionStartup.Empty;
				}
				else if (this.checkBoxOpenLastOpenedSolutionOrNewSolution.Checked)
				{
					this.uiConfiguration.SolutionStartup = SolutionStartup.OpenLastOpenedSolutionOrNewSolution;
				}
				else if (this.checkBoxOpenLastOpenedSolutionOrEmpty.Checked)
				{
					this.uiConfiguration.SolutionStartup = SolutionStartup.OpenLastOpenedSolutionOrEmpty;
				}
				else
				{
					this.uiConfiguration.SolutionStartup = SolutionStartup.NewSolution;
				}
				// If the host offers no configuration service, the cast yields null and Write
				// throws ArgumentNullException.
				ObjectStoreUIConfiguration.Write(this.Site.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService, this.uiConfiguration);
			}
		}

		public void ShowError()
		{
		}

		#endregion

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Die zum Designer gehörende Variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxSolution;
		private System.Windows.Forms.Button buttonSol;
		private System.Windows.Forms.TextBox textBoxCatalogs;
		private System.Windows.Forms.Button buttonCat;
		private System.Windows.Forms.FolderBrowserDialog folderBrowser;
		private System.Windows.Forms.RadioButton checkBoxOpenLastOpenedSolutionOrNewSolution;
		private System.Windows.Forms.GroupBox groupBoxSolutionStartup;
		private System.Windows.Forms.RadioButton checkBoxEmpty;
		private System.Windows.Forms.RadioButton checkBoxNewSolution;
		private System.Windows.Forms.RadioButton checkBoxOpenLastOpenedSolutionOrEmpty;

		/// <summary>
		/// Bereinigung aller verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert
		/// werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectStoreUIOptionsPageControl));
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxSolution = new System.Windows.Forms.TextBox();
			this.buttonSol = new System.Windows.Forms.Button();
			this.textBoxCatalogs = new System.Windows.Forms.TextBox();
			this.buttonCat = new System.Windows.Forms.Button();
			this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.checkBoxOpenLastOpenedSolutionOrNewSolution = new System.Windows.Forms.RadioButton();
			this.groupBoxSolutionStartup = new System.Windows.Forms.GroupBox();
			this.checkBoxOpenLastOpenedSolutionOrEmpty = new System.Windows.Forms.RadioButton();
			this.checkBoxEmpty = new System.Windows.Forms.RadioButton();
			this.checkBoxNewSolution = new System.Windows.Forms.RadioButton();
			this.groupBoxSolutionStartup.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxSolution
			// 
			resources.ApplyResources(this.textBoxSolution, "textBoxSolution");
			this.textBoxSolution.Name = "textBoxSolution";
			// 
			// buttonSol
			// 
			resources.ApplyResources(this.buttonSol, "buttonSol");
			this.buttonSol.Name = "buttonSol";
			this.buttonSol.UseVisualStyleBackColor = true;
			this.buttonSol.Click += new System.EventHandler(this.buttonSol_Click);
			// 
			// textBoxCatalogs
			// 
			resources.ApplyResources(this.textBoxCatalogs, "textBoxCatalogs");
			this.textBoxCatalogs.Name = "textBoxCatalogs";
			// 
			// buttonCat
			// 
			resources.ApplyResources(this.buttonCat, "buttonCat");
			this.buttonCat.Name = "buttonCat";
			this.buttonCat.UseVisualStyleBackColor = true;
			this.buttonCat.Click += new System.EventHandler(this.buttonCat_Click);
			// 
			// checkBoxOpenLastOpenedSolutionOrNewSolution
			// 
			resources.ApplyResources(this.checkBoxOpenLastOpenedSolutionOrNewSolution, "checkBoxOpenLastOpenedSolutionOrNewSolution");
			this.checkBoxOpenLastOpenedSolutionOrNewSolution.Name = "checkBoxOpenLastOpenedSolutionOrNewSolution";
			this.checkBoxOpenLastOpenedSolutionOrNewSolution.UseVisualStyleBackColor = true;
			// 
			// groupBoxSolutionStartup
			// 
			resources.ApplyResources(this.groupBoxSolutionStartup, "groupBoxSolutionStartup");
			this.groupBoxSolutionStartup.Controls.Add(this.checkBoxOpenLastOpenedSolutionOrEmpty);
			this.groupBoxSolutionStartup.Controls.Add(this.checkBoxEmpty);
			this.groupBoxSolutionStartup.Controls.Add(this.checkBoxNewSolution);
			this.groupBoxSolutionStartup.Controls.Add(this.checkBoxOpenLastOpenedSolutionOrNewSolution);
			this.groupBoxSolutionStartup.Name = "groupBoxSolutionStartup";
			this.groupBoxSolutionStartup.TabStop = false;
			// 
			// checkBoxOpenLastOpenedSolutionOrEmpty
			// 
			resources.ApplyResources(this.checkBoxOpenLastOpenedSolutionOrEmpty, "checkBoxOpenLastOpenedSolutionOrEmpty");
			this.checkBoxOpenLastOpenedSolutionOrEmpty.Name = "checkBoxOpenLastOpenedSolutionOrEmpty";
			this.checkBoxOpenLastOpenedSolutionOrEmpty.UseVisualStyleBackColor = true;
			// 
			// checkBoxEmpty
			// 
			resources.ApplyResources(this.checkBoxEmpty, "checkBoxEmpty");
			this.checkBoxEmpty.Name = "checkBoxEmpty";
			this.checkBoxEmpty.UseVisualStyleBackColor = true;
			// 
			// checkBoxNewSolution
			// 
			resources.ApplyResources(this.checkBoxNewSolution, "checkBoxNewSolution");
			this.checkBoxNewSolution.Name = "checkBoxNewSolution";
			this.checkBoxNewSolution.UseVisualStyleBackColor = true;
			// 
			// ObjectStoreUIOptionsPageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxSolutionStartup);
			this.Controls.Add(this.buttonCat);
			this.Controls.Add(this.textBoxCatalogs);
			this.Controls.Add(this.buttonSol);
			this.Controls.Add(this.textBoxSolution);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Name = "ObjectStoreUIOptionsPageControl";
			this.groupBoxSolutionStartup.ResumeLayout(false);
			this.groupBoxSolutionStartup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Both buttons share one folder dialog; cancelling leaves the text box unchanged.
		/// </summary>
		private void buttonCat_Click(object sender, System.EventArgs e)
		{
			if (this.folderBrowser.ShowDialog() == DialogResult.OK)
			{
				this.textBoxCatalogs.Text = this.folderBrowser.SelectedPath;
			}
		}

		/// <summary>
		/// Same as the catalog button, but fills the solution directory text box.
		/// </summary>
		private void buttonSol_Click(object sender, System.EventArgs e)
		{
			if (this.folderBrowser.ShowDialog() == DialogResult.OK)
			{
				this.textBoxSolution.Text = this.folderBrowser.SelectedPath;
			}
		}
		#endregion
	}
}
