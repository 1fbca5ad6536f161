/*
 * Editor control that uses the brake test settings view model as its data context and reports the
 * model's dirty state through the editor interface. Each IsDirtyChanged from the view model is
 * forwarded as IsModifiedChanged, raised on the control's dispatcher thread even when the model
 * signals from another thread. Dispose detaches that handler once, so the view model no longer
 * holds a reference to the control.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Syritia.UIFramework;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings;

namespace BelneVel.MadaConfiguration.WorkVisual.View.BrakeTestSettings
{
    public partial class BrakeTestSettingsEditor : UserControl, IEditorControl
    {
        private readonly BrakeTestSettingsEditorViewModel brakeTestSettingsEditorViewModel;
        private bool disposed;

        public BrakeTestSettingsEditor(BrakeTestSettingsEditorViewModel brakeTestSettingsEditorViewModel)
        {
            InitializeComponent();

            this.brakeTestSettingsEditorViewModel = brakeTestSettingsEditorViewModel;
            DataContext = brakeTestSettingsEditorViewModel;

            // Dispose removes this subscription; without that call the handler stays attached to
            // the view model.
            this.brakeTestSettingsEditorViewModel.IsDirtyChanged += OnViewModelIsDirtyChanged;
        }

        public event EventHandler IsModifiedChanged;

        #region IEditorControl members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void NotifyContentPersistent()
        {
            // Raises the event directly when already on the UI thread; otherwise Invoke blocks the
            // caller until the handler has run on the dispatcher thread.
            if (Dispatcher.CheckAccess())
            {
                RaiseIsModifiedChanged();
            }
            else
            {
                // marshal call to GUI thread
                Dispatcher.Invoke(new Action(RaiseIsModifiedChanged), DispatcherPriority.Normal);
            }
        }

        public bool IsModified
        {
            get { return brakeTestSettingsEditorViewModel.IsDirty; }
        }

        #endregion

        public BrakeTestSettingsEditorViewModel BrakeTestSettingsEditorViewModel
        {
            get { return brakeTestSettingsEditorViewModel; }
        }

        public void RaiseIsModifiedChanged()
        {
            // The event may have no subscribers, so it is checked for null before raising.
            if (IsModifiedChanged != null)
            {
                IsModifiedChanged(this, EventArgs.Empty);
            }
        }

        private void Dispose(bool disposing)
        {
            // A second Dispose call returns here without touching the view model again.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the explicit Dispose path unsubscribes.
                brakeTestSettingsEditorViewModel.IsDirtyChanged -= OnViewModelIsDirtyChanged;
            }

            disposed = true;
        }

        private void OnViewModelIsDirtyChanged(object sender, EventArgs e)
        {
            NotifyContentPersistent();
        }
    }
}
