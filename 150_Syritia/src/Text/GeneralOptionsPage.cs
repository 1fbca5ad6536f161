/*
 * Shows the editor's word wrap, wrapped-line marker, line number and whitespace settings as check
 * boxes. Initialize loads them and Apply saves them, both through a configuration service taken
 * from the control's Site. The two marker boxes are enabled only while word wrap is checked.
 * Validate always passes.
 */
using System;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.Components;

namespace Syritia.Text {
	public partial class GeneralOptionsPage : UserControl, ISyritiaOptionsPage {
		/// <summary>
		/// TabsOptionsPage uses the same section name, so both pages edit one shared
		/// EditorSettingsConfiguration.
		/// </summary>
		private const string configurationSectionName = "Syritia.Text.EditorSettings";

		public GeneralOptionsPage() {
			InitializeComponent();
		}

		/// <summary>
		/// Site is used without a null check, so it must be set before this call; with no service
		/// the boxes keep their designer defaults.
		/// </summary>
		public void Initialize() {
			ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)this.Site.GetService(typeof(ISyritiaConfigurationService));
			
			if (configurationService != null) {
				EditorSettingsConfiguration editorSettings = (EditorSettingsConfiguration)configurationService.ReadConfiguration(configurationSectionName);
				// A missing section falls back to a new object's defaults.
				if (editorSettings == null)
					editorSettings = new EditorSettingsConfiguration();
				this.wordWrapCheckBox.Checked = editorSettings.WordWrap;
                this.markWrappedLineEndCheckBox.Checked = editorSettings.MarkWrappedLineEnd;
                this.markWrappedLineBeginningCheckBox.Checked = editorSettings.MarkWrappedLineBeginning;
				this.lineNumbersCheckBox.Checked = editorSettings.ShowLineNumbers;
				this.viewWhiteSpacesCheckBox.Checked = editorSettings.ViewWhiteSpace;
            }
            // Assigning Checked its current value raises no CheckedChanged, so this sets the
            // enabled state even when word wrap stays unchanged.
            this.markWrappedLineBeginningCheckBox.Enabled = this.wordWrapCheckBox.Checked;
            this.markWrappedLineEndCheckBox.Enabled = this.wordWrapCheckBox.Checked;
		}

		public void Apply() {
			ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)this.Site.GetService(typeof(ISyritiaConfigurationService));
			
			if (configurationService != null) {
				// Reads the stored section first so values this page does not show, such as tab
				// size, survive the write.
				EditorSettingsConfiguration editorSettings = (EditorSettingsConfiguration)configurationService.ReadConfiguration(configurationSectionName);
				if (editorSettings == null)
					editorSettings = new EditorSettingsConfiguration();
				editorSettings.WordWrap = this.wordWrapCheckBox.Checked;
                editorSettings.MarkWrappedLineEnd = this.markWrappedLineEndCheckBox.Checked;
                editorSettings.MarkWrappedLineBeginning = this.markWrappedLineBeginningCheckBox.Checked;
				editorSettings.ShowLineNumbers = this.lineNumbersCheckBox.Checked;
				editorSettings.ViewWhiteSpace = this.viewWhiteSpacesCheckBox.Checked;
				configurationService.WriteConfiguration(configurationSectionName, editorSettings);
			}
		}

		public bool Validate() {
			return true;
		}

		public void ShowError() {
		}

		public bool CanHelp() {
			return false;
		}

		public void Help() {
		}

        private void wordWrapCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.markWrappedLineBeginningCheckBox.Enabled = this.wordWrapCheckBox.Checked;
            this.markWrappedLineEndCheckBox.Enabled = this.wordWrapCheckBox.Checked;
        }
    }
}
