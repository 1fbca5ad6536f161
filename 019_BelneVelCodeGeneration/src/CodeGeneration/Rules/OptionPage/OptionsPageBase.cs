/*
 * Serves as the base for options-dialog pages that host a WPF control inside a Windows Forms user
 * control. Initialize must run after the page is placed in its dialog. It fetches the
 * configuration service, asks the subclass for its WPF control, hosts it and subscribes to the
 * dialog form's Closed event. Apply only records that the user confirmed. When the form closes,
 * that flag decides between SaveConfiguration and DiscardConfiguration.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules.OptionPage
{
    [PublicAPI]
    public abstract class OptionsPageBase : UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by Apply and never cleared; read once when the dialog form closes.
        /// </summary>
        private bool saveConfiguration;
        private IContainer components;
        private ElementHost elementHost;

        protected OptionsPageBase()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected ISyritiaConfigurationService ConfigurationService { get; private set; }

        public virtual void Apply()
        {
            this.saveConfiguration = true;
        }

        public virtual bool CanHelp()
        {
            return false;
        }

        public virtual void Help()
        {
        }

        public virtual void Initialize()
        {
            // This must precede ProvideControl because subclasses read their configuration through
            // ConfigurationService; the as cast leaves it null if GetService returns nothing of
            // that type.
            ConfigurationService = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;

            var control = this.ProvideControl();
            this.elementHost.Child = control;
            this.AttachToDialogClosedEvent();
        }

        public virtual void ShowError()
        {
        }

        bool ISyritiaOptionsPage.Validate()
        {
            return this.Validate();
        }

        protected abstract FrameworkElement ProvideControl();

        protected void FirePropertyChanged(string name)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        protected virtual void OptionsDialogClosed(bool save)
        {
            if (save)
            {
                this.SaveConfiguration();
            }
            else
            {
                this.DiscardConfiguration();
            }
        }

        [UsedImplicitly]
        protected abstract void SaveConfiguration();

        protected virtual void DiscardConfiguration()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void AttachToDialogClosedEvent()
        {
            var parent = this.Parent;
            if (parent == null)
            {
                return;
            }

            // The form is expected two levels up from the page; if the page is not placed like
            // that, no handler is attached and neither save nor discard will run.
            var form = parent.Parent as Form;
            if (form == null)
            {
                return;
            }

            form.Closed += this.OptionsDialogClosed;
        }

        private void OptionsDialogClosed(object sender, System.EventArgs e)
        {
            this.OptionsDialogClosed(this.saveConfiguration);
            ((Form)sender).Closed -= this.OptionsDialogClosed;
        }

        private void InitializeComponent()
        {
            this.elementHost = new ElementHost();
            this.SuspendLayout();
            this.elementHost.Dock = DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Margin = new Padding(5);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(440, 320);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost";
            this.elementHost.Child = null;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = this.GetType().Name;
            this.Size = new System.Drawing.Size(440, 320);
            this.ResumeLayout(false);
        }
    }
}
