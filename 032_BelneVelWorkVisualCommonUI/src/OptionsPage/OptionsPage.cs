using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.WorkVisualCommonUI.OptionsPage
{
    /// <summary>
    /// Base for settings dialog pages: hosts the WPF control from ProvideControl and defers saving
    /// to the moment the dialog closes.
    /// </summary>
    public abstract class OptionsPage : UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Set only by Apply; if the dialog closes without Apply, it stays false and the close
        /// discards instead of saving.
        /// </summary>
        private bool saveConfiguration;

        #endregion

        #region Construction

        protected OptionsPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Protected properties

        /// <summary>
        /// Configuration service.
        /// </summary>
        protected ISyritiaConfigurationService ConfigurationService { get; private set; }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public virtual void Apply()
        {
            // Only records the decision; SaveConfiguration runs later, when the dialog closes.
            saveConfiguration = true;
        }

        /// <inheritdoc />
        public virtual bool CanHelp()
        {
            return false;
        }

        /// <inheritdoc />
        public virtual void Help()
        {
            
        }

        /// <inheritdoc />
        public virtual void Initialize()
        {
            // Get Configuration service.
            ConfigurationService = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;

            // Get WPF page.
            var page = ProvideControl();

            // Create WPF element host control.
            elementHost.Child = page;

            // Attach Form closed event.
            AttachToDialogClosedEvent();
        }

        /// <inheritdoc />
        public virtual void ShowError()
        {
            
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Fires the <see cref="INotifyPropertyChanged.PropertyChanged"/> event of the options page to
        /// notify the <see cref="Syritia.UIFramework.SyritiaOptionsDialog"/> that the specified option
        /// has changed.
        /// </summary>
        /// <param name="name">Property name.</param>
        protected void FirePropertyChanged(string name)
        {
            // Local copy so a handler removed between the null check and the call cannot cause a
            // null reference.
            var propertyChanged = PropertyChanged;

            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Provide the WPF Control that will embedded into the ElementHost control. (i.e. Page, Grid, 
        /// UserControl, etc.)
        /// </summary>
        /// <returns></returns>
        protected abstract FrameworkElement ProvideControl();

        /// <summary>
        /// Called when the dialog is closed after successful validation.
        /// </summary>
        protected virtual void OptionsDialogClosed(bool save)
        {
            if (save)
                SaveConfiguration();
            else
                DiscardConfiguration();
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        protected abstract void SaveConfiguration();

        /// <summary>
        /// Discards the configuration.
        /// </summary>
        protected virtual void DiscardConfiguration()
        {
            
        }

        #endregion

        #region Private bethods

        /// <summary>
        /// Attach to form OnClosed event.
        /// </summary>
        private void AttachToDialogClosedEvent()
        {
            // Get Parent of the Options Page (Tab).
            var tab = Parent;
            // Initialize must run after the page sits in a tab inside a form; otherwise no close
            // handler is attached and neither save nor discard ever runs.
            if (tab == null)
                return;

            // Get Parent of the Tab (SyritiaOptionsDialog).
            var dialog = tab.Parent as System.Windows.Forms.Form;
            if (dialog == null)
                return;

            // The handler removes itself on close, so it runs once per dialog.
            dialog.Closed += OptionsDialogClosed;
        }

        /// <summary>
        /// Called when the dialog is closed after successful validation.
        /// </summary>
        private void OptionsDialogClosed(object sender, EventArgs e)
        {
            // Detached after the call so the dialog does not keep this page alive through its
            // event.
            OptionsDialogClosed(saveConfiguration);
            ((System.Windows.Forms.Form)sender).Closed -= OptionsDialogClosed;
        }

        #endregion

        #region UIFramework.ISyritiaOptionsPage implementation

        /// <summary>
        /// <see cref="Syritia.UIFramework.ISyritiaOptionsPage"/>
        /// </summary>
        bool ISyritiaOptionsPage.Validate()
        {
            // Routes the dialog's check to WinForms ContainerControl.Validate, which validates the
            // focused child control.
            return Validate();
        }

        #endregion

        #region Component Designer code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.elementHost.Text = "elementHost";
            this.elementHost.Child = null;
            // 
            // OptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = this.GetType().Name;
            this.Size = new System.Drawing.Size(440, 320);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Integration.ElementHost elementHost;
    }
}
