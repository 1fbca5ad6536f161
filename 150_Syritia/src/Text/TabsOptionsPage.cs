/*
 * Edits the indention mode and tab size in the shared "Syritia.Text.EditorSettings" section
 * through the configuration service found on the control's Site. Initialize maps the stored
 * IndentionMode onto three radio buttons and shows the tab size as text. Validate parses that text
 * and records the failing control and message, which ShowError uses to focus the box and show a
 * message box. Apply parses the text again without catching errors, so it relies on Validate
 * having passed.
 */
using System;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.Components;

namespace Syritia.Text {
    public partial class TabsOptionsPage : UserControl, ISyritiaOptionsPage {
        private const string configurationSectionName = "Syritia.Text.EditorSettings";
        /// <summary>
        /// Inclusive bounds: 0 and 61 both fail Validate.
        /// </summary>
        private const int minTabSize = 1;
        private const int maxTabSize = 60;
        /// <summary>
        /// Set by Validate on failure and read by ShowError.
        /// </summary>
        private Control invalidControl;
        private string errorMessage;

        public TabsOptionsPage() { InitializeComponent(); }

        public void Initialize() {
            ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)this.Site.GetService(typeof(ISyritiaConfigurationService));
			
            if (configurationService != null) {
                EditorSettingsConfiguration editorSettings = (EditorSettingsConfiguration)configurationService.ReadConfiguration(configurationSectionName);
                if (editorSettings == null)
                    editorSettings = new EditorSettingsConfiguration();
                // An Indention value outside these three cases checks no button, leaving whichever
                // is already checked, by default None.
                switch (editorSettings.Indention) {
                    case IndentionMode.None:
                        this.noneIndentingRadioButton.Checked = true;
                        break;
                    case IndentionMode.Block:
                        this.blockIndentingRadioButton.Checked = true;
                        break;
                    case IndentionMode.Smart:
                        this.smartIndentingRadioButton.Checked = true;
                        break;
                }
                // Uses the current culture, matching the parse in Validate and Apply.
                this.tabSizeTextBox.Text = editorSettings.TabSize.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        public bool Validate() {
            bool valid = true;
            try {
                // Empty or non-numeric text throws FormatException, and "99999999999" exceeds
                // Int32 and throws OverflowException; both, like an in-range miss such as "61",
                // give the same InvalidTabSize message.
                int tabSize = Convert.ToInt32(this.tabSizeTextBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (tabSize < minTabSize || tabSize > maxTabSize) {
                    valid = false;
                    this.invalidControl = this.tabSizeTextBox;
                    this.errorMessage = Syritia.Text.Properties.Resources.InvalidTabSize;
                }
            } catch (FormatException) {
                valid = false;
                this.invalidControl = this.tabSizeTextBox;
                this.errorMessage = Syritia.Text.Properties.Resources.InvalidTabSize;
            } catch (OverflowException) {
                valid = false;
                this.invalidControl = this.tabSizeTextBox;
                this.errorMessage = Syritia.Text.Properties.Resources.InvalidTabSize;
            }
            return valid;
        }

        public void ShowError() {
            if (this.invalidControl != null) {
                // The tab size box is the only control Validate records, so its text is selected
                // for retyping.
                if (this.invalidControl == this.tabSizeTextBox) {
                    this.tabSizeTextBox.SelectAll();
                    this.tabSizeTextBox.Focus();
                }
            }
            if (!String.IsNullOrEmpty(this.errorMessage)) {
                // Reads right to left and aligns right when the page uses right-to-left layout.
                MessageBox.Show(errorMessage,
                    Syritia.Text.Properties.Resources.InvalidValue,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (this.RightToLeft == RightToLeft.Yes) ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0);
            }
        }

        public void Apply() {
            ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)this.Site.GetService(typeof(ISyritiaConfigurationService));
			
            if (configurationService != null) {
                EditorSettingsConfiguration editorSettings = (EditorSettingsConfiguration)configurationService.ReadConfiguration(configurationSectionName);
                if (editorSettings == null)
                    editorSettings = new EditorSettingsConfiguration();
                // Any state where neither None nor Block is checked is stored as Smart.
                if (this.noneIndentingRadioButton.Checked)
                    editorSettings.Indention = IndentionMode.None;
                else if (this.blockIndentingRadioButton.Checked)
                    editorSettings.Indention = IndentionMode.Block;
                else
                    editorSettings.Indention = IndentionMode.Smart;
                // Throws on text that does not parse, so Validate must have returned true first.
                editorSettings.TabSize = Convert.ToInt32(this.tabSizeTextBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                configurationService.WriteConfiguration(configurationSectionName, editorSettings);
            }
        }

        public void Help() { }
        public bool CanHelp() { return false; }
    }
}
