/*
 * Code-behind for the dialog that runs a sync job. The constructor rejects a null job, restores
 * the saved window size, and installs a SyncJobViewModel as DataContext. Preparation starts once
 * the window has loaded. On closing, the view model's Synchronized flag becomes DialogResult; on
 * closed, the size is saved and the view model is disposed. Selection changes in the embedded
 * list's tree are republished as SelectionChanged with the selected SyncItems and the last
 * selected one.
 */
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.Synchronization;
using BelneVel.WorkOnline.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
#pragma warning disable 1591

namespace BelneVel.WorkOnline.View
{
    public partial class SynchronizeDialog
    {
        public SynchronizeDialog(string title, SyncJob syncJob, IMessageBox messageBox)
            : this(title, null, null, syncJob, messageBox)
        {
        }

        public SynchronizeDialog(string title, string sourceDescription, string targetDescription, [NotNull] SyncJob syncJob, IMessageBox messageBox)
        {
            if (syncJob == null)
            {
                throw new ArgumentNullException("syncJob");
            }

            InitializeComponent();
            // Runs after InitializeComponent, so the saved Width and Height replace any size set
            // in the markup.
            RestoreSize();

            headerText.Text = title;

            var viewModel = new SyncJobViewModel(syncJob, sourceDescription, targetDescription, new DispatcherProxy(Dispatcher), messageBox);
            DataContext = viewModel;
            viewModel.CloseRequest += OnCloseRequest;

            theSynchronizeList.treeView.SelectionChanged += OnSelectionChanged;

            // Preparation is deferred until the window has loaded.
            Loaded += (sender, args) => ((SyncJobViewModel)DataContext).RunPreparation();
            // The Closing handler overwrites DialogResult, so any value set earlier, such as in
            // OnCloseRequest, is replaced by viewModel.Synchronized.
            Closing += (sender, args) => DialogResult = viewModel.Synchronized;
            Closed += (sender, args) => { this.SaveSize(); viewModel.Dispose(); };

            if (!string.IsNullOrEmpty(TheApplication.EmbeddingApplication))
            {
                Title = TheApplication.EmbeddingApplication; // embedding App name
            }

            // Leaves the converter untouched when the theme brushes are absent.
            AdjustColorsForLanviTix();
        }

        // ReSharper disable once InconsistentNaming
        public event EventHandler SelectionChanged;

        private void AdjustColorsForLanviTix()
        {
            // special handling for LanviTix.
            // Use focused settings for identity color
            Brush identBrush = Application.Current?.TryFindResource("ThemeIdBrush") as Brush;
            if (identBrush == null)
            {
                return;
            }

            // FalseValue is set before the alert brush is checked, so a missing alert brush leaves
            // only FalseValue changed.
            var converter = TryFindResource("boolToBrushConverter") as BoolToBrushConverter;
            if (converter == null)
            {
                return;
            }
            converter.FalseValue = identBrush;

            // ..and alert color for diff color
            Brush alertBrush = Application.Current?.TryFindResource("ThemeAlertHighColor") as Brush;
            if (alertBrush == null)
            {
                return;
            }
            converter.TrueValue = alertBrush;
        }

        private void OnCloseRequest(object s, CancelEventArgs e)
        {
            // The Closing handler later replaces this value with viewModel.Synchronized.
            DialogResult = !e.Cancel;
            // Close is marshalled through the window's Dispatcher, so the request can be raised
            // from a thread other than the UI thread.
            Dispatcher.Invoke(new Action(Close));
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            SyncItem lastSelected = null;
            var items = theSynchronizeList.treeView.SelectedItems.OfType<SyncItemViewModel>().Select(vm => vm.Item).ToList();
            if (items.Count > 0)
            {
                // The count check ensures something is selected. The cast assumes LastSelectedItem
                // is a SyncItemViewModel. With no selection, lastSelected stays null.
                lastSelected = ((SyncItemViewModel)theSynchronizeList.treeView.LastSelectedItem).Item;
            }

            var eventArgs = new SynchronizeListSelectionChangedEventArgs(items.ToList(), lastSelected);
            RaiseSelectionChanged(eventArgs);
        }

        private void RaiseSelectionChanged(SynchronizeListSelectionChangedEventArgs eventArgs)
        {
            var selectionChanged = SelectionChanged;
            selectionChanged?.Invoke(this, eventArgs);
        }

        private void RestoreSize()
        {
            try
            {
                Settings.Default.Reload();
                Width = Settings.Default.SyncDialogWidth;
                Height = Settings.Default.SyncDialogHeight;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        private void SaveSize()
        {
            try
            {
                // The saved size is clamped to at least 600 by 500. Example: a window closed at
                // 450 by 700 is stored as 600 by 700.
                Settings.Default.SyncDialogWidth = Math.Max(ActualWidth, 600);
                Settings.Default.SyncDialogHeight = Math.Max(ActualHeight, 500);
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // A settings failure is logged and swallowed, so closing is not interrupted.
                DebugLogger.WriteError(ex);
            }
        }
    }
}
