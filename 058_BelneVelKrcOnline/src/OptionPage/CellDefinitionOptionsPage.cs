/*
 * Options page that edits four suppress flags of the online cell-definition configuration through
 * an embedded WPF control. Initialize loads the configuration from the configuration service under
 * "BelneVel.OnlineCellDefinition", or creates a new one. It then hosts the control bound to this
 * page and subscribes to Closed on the form two parents up. Apply only sets a flag. The
 * configuration is written when that form closes, and only if Apply ran before. The Suppress
 * setters change the in-memory configuration directly.
 */
using System;
using System.Windows;
using Syritia.UIFramework;
using Syritia.Components;
using BelneVel.KrcOnline.CellDefinitionEditor.Configuration;
using System.ComponentModel;
using System.Windows.Forms.Integration;

namespace BelneVel.KrcOnline.OptionPage
{
    public class CellDefinitionOptionsPage : System.Windows.Forms.UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        public CellDefinitionOptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This stays null when the page's site provides no ISyritiaConfigurationService.
        /// </summary>
        private ISyritiaConfigurationService configurationService;
        /// <summary>
        /// Apply sets this, and the form's Closed handler reads it to decide whether to write.
        /// </summary>
        private bool saveConfiguration;

        private OnlineCellDefinitionConfiguration cellDefinitionConfiguration;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This forwards to the inherited WinForms Validate, which raises validation events for the
        /// control losing focus and reports whether validation succeeded.
        /// </summary>
        bool ISyritiaOptionsPage.Validate()
        {
            return Validate();
        }

        public virtual void Apply()
        {
            // Nothing is written here. The write happens in OptionsDialogClosed when the options
            // form closes.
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
            // GetService resolves through the component's site. When no service is found, the
            // configuration is not loaded.
            configurationService = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            if (configurationService != null)
            {
                // A null read result is replaced by a new default configuration.
                cellDefinitionConfiguration = (OnlineCellDefinitionConfiguration)configurationService.ReadConfiguration("BelneVel.OnlineCellDefinition")
                    ?? new OnlineCellDefinitionConfiguration();
            }

            // The WPF control binds to this page, so its checkboxes read and write the Suppress
            // properties below; it is set once the configuration is loaded, so they show the
            // stored values.
            elementHost.Child = new CellDefinitionOptionsPageControl() { DataContext = this };

            // This needs Parent to be set already. Otherwise no handler is attached and the
            // configuration is never written.
            AttachToDialogClosedEvent();
        }

        public virtual void ShowError()
        {

        }

        /// <summary>
        /// These properties read and write the loaded configuration directly, and the hosted
        /// control's checkboxes bind to them.
        /// </summary>
        public bool SuppressDeleteCellMessage
        {
            get { return cellDefinitionConfiguration.SuppressDeleteCellMessage; }
            set { cellDefinitionConfiguration.SuppressDeleteCellMessage = value; }
        }

        public bool SuppressMoveControllerToCellMessage
        {
            get { return cellDefinitionConfiguration.SuppressMoveControllerToCellMessage; }
            set { cellDefinitionConfiguration.SuppressMoveControllerToCellMessage = value; }
        }

        public bool SuppressRemoveControllerFromCellMessage
        {
            get { return cellDefinitionConfiguration.SuppressRemoveControllerFromCellMessage; }
            set { cellDefinitionConfiguration.SuppressRemoveControllerFromCellMessage = value; }
        }

        public bool SuppressDeleteSelectionMessage
        {
            get { return cellDefinitionConfiguration.SuppressDeleteSelectionMessage; }
            set { cellDefinitionConfiguration.SuppressDeleteSelectionMessage = value; }
        }

        protected void FirePropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        protected virtual void OptionsDialogClosed(bool save)
        {
            if (save)
            {
                // The configuration is written under the same key it was read from.
                configurationService.WriteConfiguration("BelneVel.OnlineCellDefinition", cellDefinitionConfiguration);
            }
        }

        private void AttachToDialogClosedEvent()
        {
            var parent = Parent;
            if (parent == null)
            {
                return;
            }

            // The page is expected to sit in a container whose parent is the options Form. Any
            // other layout returns without subscribing.
            var parentForm = parent.Parent as System.Windows.Forms.Form;
            if (parentForm == null)
            {
                return;
            }

            parentForm.Closed += OptionsDialogClosed;
        }

        private void OptionsDialogClosed(object sender, EventArgs e)
        {
            // The handler detaches itself after running, so one close of the form leads to at most
            // one write.
            OptionsDialogClosed(saveConfiguration);
            ((System.Windows.Forms.Form)sender).Closed -= OptionsDialogClosed;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This follows the designer dispose pattern: the container is disposed only on
            // explicit disposal, and the base class is always called.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
            // CellDefinitionOptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = "CellDefinitionOptionsPage";
            this.Size = new System.Drawing.Size(440, 320);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
