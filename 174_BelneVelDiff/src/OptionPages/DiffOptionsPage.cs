/*
 * A Windows Forms options page that hosts a WPF view bound to itself and edits three diff
 * settings: expert view, merge protocol and merge mode. Initialize loads the stored configuration,
 * or defaults, into change-notifying properties and hooks the Closed event of the form two levels
 * up. Apply only sets a flag. The values are written back when that form closes, and only if Apply
 * was called. The merge mode is stored as a boolean: FileBasedMerge maps to true and any other
 * mode to false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Diff.OptionPages
{
    /// <summary>
    /// Options page for the diff settings stored under "BelneVel.Diff.Configuration". It hosts a WPF
    /// view that binds to this page.
    /// </summary>
    public class DiffOptionsPage : System.Windows.Forms.UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        #region private members

        /// <summary>
        /// Read in LoadConfiguration and written back in OptionsDialogClosed. Settings that this
        /// page does not edit keep their loaded values, because the same object is written back.
        /// </summary>
        private DiffMergeConfiguration configuration;
        private ISyritiaConfigurationService configurationService;
        private MergeMode configuredMerge;
        private bool mergeProtocolEnabled;
        /// <summary>
        /// Apply sets this and nothing on this instance resets it. It decides whether closing the
        /// dialog writes the configuration.
        /// </summary>
        private bool saveConfiguration;
        private bool useExpertView;
        private IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost;

        #endregion

        #region c'tor

        public DiffOptionsPage()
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
            // Without the configuration service, nothing is hooked or loaded and no view is
            // created, so the page stays empty.
            if (ConfigurationService is null)
            {
                return;
            }

            AttachToDialogClosedEvent();

            LoadConfiguration();

            // The view's DataContext is this page, so it binds directly to ConfiguredMerge,
            // MergeProtocolEnabled and UseExpertView.
            var pageView = new DiffOptionsPageView { DataContext = this };
            elementHost.Child = pageView;
        }

        /// <summary>
        /// An explicit interface implementation that delegates to the Validate inherited from the
        /// Windows Forms container control.
        /// </summary>
        bool ISyritiaOptionsPage.Validate()
        {
            return Validate();
        }

        public virtual void ShowError()
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// The service is resolved through GetService on first use and cached. While the page is
        /// not sited or no service is registered, it stays null and is looked up again on the next
        /// access.
        /// </summary>
        public ISyritiaConfigurationService ConfigurationService => configurationService ?? (configurationService = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService);

        public MergeMode ConfiguredMerge
        {
            get => configuredMerge;

            set
            {
                // Setting an unchanged value raises no PropertyChanged, so loading a value that
                // equals the current field notifies nothing.
                if (configuredMerge == value)
                {
                    return;
                }

                configuredMerge = value;
                RaisePropertyChanged(nameof(ConfiguredMerge));
            }
        }

        public bool MergeProtocolEnabled
        {
            get => mergeProtocolEnabled;

            set
            {
                if (mergeProtocolEnabled == value)
                {
                    return;
                }

                mergeProtocolEnabled = value;
                RaisePropertyChanged(nameof(MergeProtocolEnabled));
            }
        }

        public bool UseExpertView
        {
            get => useExpertView;

            set
            {
                if (useExpertView == value)
                {
                    return;
                }

                useExpertView = value;
                RaisePropertyChanged(nameof(UseExpertView));
            }
        }

        #endregion

        /// <summary>
        /// The saveConfiguration field set by Apply decides whether to write; the private Closed
        /// handler passes that same value as save.
        /// </summary>
        protected void OptionsDialogClosed(bool save)
        {
            if (saveConfiguration)
            {
                configuration.UseExpertView = UseExpertView;
                configuration.MergeProtocolEnabled = MergeProtocolEnabled;
                // For example, ContextBasedMerge stores UseFileBasedMerge as false, which
                // LoadConfiguration later reads back as ContextBasedMerge.
                configuration.UseFileBasedMerge = ConfiguredMerge == MergeMode.FileBasedMerge;

                ConfigurationService.WriteConfiguration("BelneVel.Diff.Configuration", configuration);
            }
        }

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region private members

        /// <summary>
        /// The page must sit inside a container that sits directly inside the options form. If
        /// either level is missing, no Closed handler is attached and the configuration is never
        /// written.
        /// </summary>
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

        private void LoadConfiguration()
        {
            // A missing entry, or an entry of another type, gives a default configuration, so the
            // properties below always receive values.
            configuration = ConfigurationService.ReadConfiguration("BelneVel.Diff.Configuration") as DiffMergeConfiguration ?? new DiffMergeConfiguration();

            UseExpertView = configuration.UseExpertView;
            MergeProtocolEnabled = configuration.MergeProtocolEnabled;
            ConfiguredMerge = configuration.UseFileBasedMerge ? MergeMode.FileBasedMerge : MergeMode.ContextBasedMerge;
        }

        private void OptionsDialogClosed(object sender, EventArgs e)
        {
            // The handler unsubscribes itself after the first close, so a later Closed event of
            // the same form does not write again.
            OptionsDialogClosed(saveConfiguration);
            ((System.Windows.Forms.Form) sender).Closed -= OptionsDialogClosed;
        }

        /// <summary>
        /// Hosts the WPF content in an ElementHost that fills the 440 by 320 page.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost = new System.Windows.Forms.Integration.ElementHost();
            SuspendLayout();
            elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            elementHost.Location = new System.Drawing.Point(0, 0);
            elementHost.Margin = new System.Windows.Forms.Padding(5);
            elementHost.Name = "elementHost";
            elementHost.Size = new System.Drawing.Size(440, 320);
            elementHost.TabIndex = 0;
            elementHost.Text = "elementHost1";
            elementHost.Child = null;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(elementHost);
            Name = "XmlOptionsPage";
            Size = new System.Drawing.Size(440, 320);
            ResumeLayout(false);
        }

        #endregion
    }
}
