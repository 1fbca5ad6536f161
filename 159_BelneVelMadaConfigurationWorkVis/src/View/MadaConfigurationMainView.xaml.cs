/*
 * Hosts the configuration editor as a WPF control and reports its modified state to the editor
 * framework. The constructor ties the view model both ways: it becomes the DataContext and
 * MadaViewModel, and the view registers itself as the model's EditorControl. IsModified follows
 * the model's dirty flag until ForceClose sets a flag that keeps it false from then on. ForceClose
 * and NotifyContentPersistent raise IsModifiedChanged so listeners reread that state.
 */
#region $REV_GUARD$
using System;
using System.Windows.Controls;
using Syritia.UIFramework;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using System.Windows.Automation;

#endregion $REV_GUARD$

using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    #region $REV_AUTO_FIELDS$

    #endregion $REV_AUTO_FIELDS$

    public partial class MadaConfigurationMainView : UserControl, IEditorControl
    {
        private bool force;

        public MadaConfigurationMainView(MadaConfigurationViewModelWorkVisual vm)
        {
            InitializeComponent();

            this.DataContext = vm;
            this.MadaViewModel = vm;

            vm.EditorControl = this;
            SetValue(AutomationProperties.AutomationIdProperty, "MadaConfiguration");
        }

        /// <summary>
        /// Event if something changes in the control. It does not matter if it raises more than
        /// once.
        /// </summary>
        public event EventHandler IsModifiedChanged;

        /// <summary>
        /// Is something changed since loading.
        /// </summary>
        public bool IsModified
        {
            get { return !this.force && this.MadaViewModel.IsDirty; }
        }


        public MadaConfigurationViewModelWorkVisual MadaViewModel { get; set; }

        public void ForceClose()
        {
            this.force = true;
            this.RaiseIsModifiedChanged();
        }

        public void NotifyContentPersistent()
        {
            if (this.Dispatcher.CheckAccess())
            {
                RaiseIsModifiedChanged();
            }
            else
            {
                // Dispatcher.Invoke blocks the calling thread until the handlers have run on the
                // UI thread.
                this.Dispatcher.Invoke(this.RaiseIsModifiedChanged, System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Raises the <see cref="IsModifiedChanged"/> event.
        /// </summary>
        public void RaiseIsModifiedChanged()
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a null call.
            EventHandler handler = this.IsModifiedChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// <see cref="IEditorControl.SelectObject"/>
        /// </summary>
        public void SelectObject(object objectToSelect)
        {
            this.MadaViewModel.SelectObject(objectToSelect);
        }
    }
}
