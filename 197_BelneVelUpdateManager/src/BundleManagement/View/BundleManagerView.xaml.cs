/*
 * Hosts the bundle manager view model as an editor control, reporting its modified state and
 * saving through it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syritia.UIFramework;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.BundleManagement.View
{
    [ExcludeFromCodeCoverage]
    public partial class BundleManagerView : IEditorControl, IEditorControlPersistence
    {
        public BundleManagerView(BundleManagerViewModel viewModel)
        {
            // DataContext must be set first because ViewModel reads it. Subscribing before
            // InitializeComponent forwards modified changes from construction on, with this
            // control as sender.
            DataContext = viewModel;
            ViewModel.IsModifiedChanged += OnIsModifiedChanged;
            InitializeComponent();
        }

        public event EventHandler IsModifiedChanged;
        public void NotifyContentPersistent()
        {
        }

        public bool IsModified => ViewModel.IsModified;

        public void Save()
        {
            ViewModel.Save();
        }

        private BundleManagerViewModel ViewModel => (BundleManagerViewModel) DataContext;

        private void OnIsModifiedChanged(object sender, EventArgs e)
        {
            IsModifiedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
