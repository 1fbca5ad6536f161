using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.ToolBaseManagement.Configuration;

namespace BelneVel.ToolBaseManagement.OptionPage
{
    /// <summary>
    /// Options page for the tool base management.
    /// </summary>
    public class ToolBaseManagementOptionsPage : UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The configuration that is used in this option page.
        /// </summary>
        private ToolBaseManagementConfiguration configuration;
        /// <summary>
        /// The configuration service.
        /// </summary>
        private ISyritiaConfigurationService configurationService;

        /// <summary>
        /// Creates a new instance of <see cref="ToolBaseManagementOptionsPage"/>
        /// </summary>
        public ToolBaseManagementOptionsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the flag whether all delete item messages are suppressed.
        /// </summary>
        public bool SuppressDeleteItemMessage
        {
            // Needs Initialize to have set configuration first.
            get
            {
                return this.configuration.SuppressDeleteItemMessage;
            }
            set
            {
                // Equal values return early so no PropertyChanged is raised and two-way bindings
                // don't echo back.
                if (this.configuration.SuppressDeleteItemMessage == value)
                {
                    return;
                }

                this.configuration.SuppressDeleteItemMessage = value;
                this.FirePropertyChanged("SuppressDeleteItemMessage");
            }
        }

        /// <summary>
        /// Gets or sets the flag whether code generation is enabled on reset.
        /// </summary>
        public bool IsCodeCompletionEnabledOnReset
        {
            get
            {
                return this.configuration.IsCodeGenerationEnabledOnReset;
            }
            set
            {
                if (this.configuration.IsCodeGenerationEnabledOnReset == value)
                {
                    return;
                }

                this.configuration.IsCodeGenerationEnabledOnReset = value;
                this.FirePropertyChanged("ShowWarning");
            }
        }

        /// <summary>
        /// See <see cref="ISyritiaOptionsPage.Initialize"/>
        /// </summary>
        public void Initialize()
        {
            // The page itself is the WPF control's DataContext, so bindings read and write these
            // properties and refresh on PropertyChanged.
            this.elementHost.Child = new ToolBaseManagementOptionsPageControl {DataContext = this};
            // GetService returns null when the page is not sited, which leaves configuration null
            // and makes the property accessors and Apply fail.
            this.configurationService = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
              
            if (this.configurationService != null)
            {
                // The "as" cast gives null if the stored object has another type, so that case
                // also creates a fresh configuration below.
                this.configuration = this.configurationService.ReadConfiguration("BelneVel.ToolBaseManagement") as ToolBaseManagementConfiguration;
            }

            // if no configuration was read, create a new one.
            if (this.configuration == null && this.configurationService != null)
            {
                this.configuration = new ToolBaseManagementConfiguration(this.configurationService);
                this.IsCodeCompletionEnabledOnReset = this.configuration.IsCodeGenerationEnabledOnReset;
                this.SuppressDeleteItemMessage = this.configuration.SuppressDeleteItemMessage;
                // Storing the new configuration means the next Initialize reads it instead of
                // creating another.
                this.configurationService.WriteConfiguration("BelneVel.ToolBaseManagement", configuration);
            }
        }

        /// <summary>
        /// See <see cref="ISyritiaOptionsPage.ShowError"/>
        /// </summary>
        public void ShowError()
        {
        }

        /// <summary>
        /// See <see cref="ISyritiaOptionsPage.Apply"/>
        /// </summary>
        public void Apply()
        {
            this.configurationService.WriteConfiguration("BelneVel.ToolBaseManagement", this.configuration);
        }

        /// <summary>
        /// See <see cref="ISyritiaOptionsPage.Help"/>
        /// </summary>
        public void Help()
        {
        }

        /// <summary>
        /// See <see cref="ISyritiaOptionsPage.CanHelp"/>
        /// </summary>
        public bool CanHelp()
        {
            return false;
        }

        /// <summary>
        /// See <see cref="INotifyPropertyChanged.PropertyChanged"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region ISyritiaOptionsPage Members

        /// <summary>
        /// Explicit implementation keeps the interface member apart from Control.Validate, which it
        /// calls to raise validation on the control losing focus.
        /// </summary>
        bool ISyritiaOptionsPage.Validate()
        {
            return this.Validate();
        }

        #endregion

        protected void FirePropertyChanged(string name)
        {
            // Copying to a local keeps a handler that unsubscribes between the check and the call
            // from causing a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only when called from Dispose, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost
            // 
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Margin = new System.Windows.Forms.Padding(5);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(440, 320);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = null;
            // 
            // ToolBaseManagementOptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = "ToolBaseManagementOptionsPage";
            this.Size = new System.Drawing.Size(440, 320);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost elementHost;
    }
}
