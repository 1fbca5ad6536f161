/*
 * An abstract base for options pages that host a WPF control. Initialize fetches the configuration
 * service, places the control from ProvideControl into the element host and hooks the Closed event
 * of the form two levels up. Apply only records that changes are to be kept. When the form closes,
 * SaveConfiguration runs if Apply was called and DiscardConfiguration runs otherwise. Derived
 * pages supply the control and the save logic.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms.Integration;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.Diff.OptionPages
{
    public abstract class OptionsPage : System.Windows.Forms.UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        #region private members

        /// <summary>
        /// Apply sets this and nothing clears it, so once a page is applied, the later close saves.
        /// </summary>
        private bool saveConfiguration;
        private IContainer components;
        private ElementHost elementHost;

        #endregion

        #region c'tor

        protected OptionsPage()
        {
            InitializeComponent();
        }

        #endregion

        #region ISyritiaOptionsPage
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Apply()
        {
            saveConfiguration = true;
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
            // The service is fetched on each Initialize before ProvideControl runs, so a derived
            // page can use it when building its control. It is null when the page is not sited or
            // no service is registered.
            ConfigurationService = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;

            var control = ProvideControl();

            elementHost.Child = control;

            // If the page does not sit two levels inside a form, no handler is attached, and
            // neither SaveConfiguration nor DiscardConfiguration ever runs.
            AttachToDialogClosedEvent();
        }

        bool ISyritiaOptionsPage.Validate()
        {
            return Validate();
        }

        public virtual void ShowError()
        {
        }
        #endregion

        #region properties

        protected ISyritiaConfigurationService ConfigurationService { get; private set; }

        #endregion

        #region protected members
        protected abstract FrameworkElement ProvideControl();

        protected void FirePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected abstract void SaveConfiguration();

        protected virtual void OptionsDialogClosed(bool save)
        {
            if (save)
            {
                // persist configuration
                SaveConfiguration();
            }
            else
            {
                DiscardConfiguration();
            }
        }

        /// <summary>
        /// The default does nothing; an override can undo unapplied edits when the dialog closes
        /// without Apply.
        /// </summary>
        protected virtual void DiscardConfiguration()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region private members

        private void AttachToDialogClosedEvent()
        {
            var parent = Parent;
            if (parent is null)
            {
                return;
            }

            var form = parent.Parent as System.Windows.Forms.Form;

            if (form is null)
            {
                return;
            }

            form.Closed += OptionsDialogClosed;
        }

        private void OptionsDialogClosed(object sender, EventArgs e)
        {
            // The handler unsubscribes after the first close, so save or discard runs once for
            // each time the event is hooked.
            OptionsDialogClosed(saveConfiguration);
            ((System.Windows.Forms.Form) sender).Closed -= OptionsDialogClosed;
        }

        /// <summary>
        /// Same layout as the diff options page, except that the control is named after the runtime
        /// type of the derived page.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost = new ElementHost();
            SuspendLayout();
            elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            elementHost.Location = new System.Drawing.Point(0, 0);
            elementHost.Margin = new System.Windows.Forms.Padding(5);
            elementHost.Name = "elementHost";
            elementHost.Size = new System.Drawing.Size(440, 320);
            elementHost.TabIndex = 0;
            elementHost.Text = "elementHost";
            elementHost.Child = null;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(elementHost);
            Name = GetType().Name;
            Size = new System.Drawing.Size(440, 320);
            ResumeLayout(false);
        }

        #endregion
    }
}
