/*
 * Code-behind for the profile manager dialog. Through IClosableView it gives the view model a
 * reference to the window so that the view model can close it. File drops go to the DataContext
 * when it is an IDropTarget: DragOver only reports whether a copy is allowed, and Drop hands over
 * the file paths. The keyboard handler maps F2 to rename and Delete to deleting a profile or
 * removing an option, depending on which list has focus. The window cannot close while a restart
 * operation is pending.
 */
using RequiredRestartOperation = BelneVel.BrisaLio.OptionPackages.ViewModels.RestartOperation;
namespace BelneVel.BrisaLio.OptionPackages.Views
{
    using ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using BelneVel.Common.WorkVisual;
    using BelneVel.Controls.DialogBase;
    using BelneVel.Controls.DragDrop;


    /// <summary> Interaction logic for ProfileManagerView.xaml </summary>
    public partial class ProfileManagerView : DialogBase, IClosableView
    {
        public ProfileManagerView()
        {
            this.InitializeComponent();

            // This override makes tooltips appear on disabled controls. OverrideMetadata throws if
            // it is called twice for the same type, so the default value is checked first. The
            // first window created sets it to true, and later windows find true and skip the call.
            if (!ToolTipService.ShowOnDisabledProperty.GetMetadata(typeof(Control)).DefaultValue.Equals(true))
            {
                ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(true));
            }

            base.UiAutomationLegacyMode = false;
        }

        /// <summary>
        /// The view model receives the view before it becomes the DataContext, so it can reach the
        /// window as soon as bindings start.
        /// </summary>
        public ProfileManagerView(ProfileManagerViewModel viewModel) : this()
        {
            viewModel.View = this;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Returns the dialog itself, so callers that use IClosableView can reach the underlying
        /// Window.
        /// </summary>
        public Window Window
        {
            get
            {
                return this;
            }
        }

        void IClosableView.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Validates the edit box's binding group on every keystroke without writing to the source,
        /// so validation errors appear while the user types and nothing is committed yet.
        /// </summary>
        private void EditTextBoxTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            var bindingGroup = (sender as Controls.EditTextBox)?.BindingGroup;

            if (bindingGroup == null)
            {
                return;
            }

            bindingGroup.ValidateWithoutUpdate();
        }

        /// <summary>
        /// The effect starts as None and the event is marked handled. Copy is offered only when the
        /// drop target accepts the files.
        /// </summary>
        private void ItemsControlOnDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            string[] files;
            IDropTarget dropTarget;

            if (!TryGetDropObjects(e, out dropTarget, out files))
            {
                return;
            }

            // The drag info carries empty item lists, the dropped file paths, the sender as the
            // target and an undefined position, so only the files matter.
            var dragDropInfo = new DragDropInfo(Array.Empty<object>(), Array.Empty<object>(), files, sender, PositionOnTarget.Undefined);
            if (dropTarget.AllowDrop(dragDropInfo))
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        private void ItemsControlOnDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;

            string[] files;
            IDropTarget dropTarget;

            if (!TryGetDropObjects(e, out dropTarget, out files))
            {
                return;
            }

            var dragDropInfo = new DragDropInfo(Array.Empty<object>(), Array.Empty<object>(), files, sender, PositionOnTarget.Undefined);
            // The drop target receives the same kind of info that DragOver used for its AllowDrop
            // check.
            dropTarget.Drop(dragDropInfo);
        }

        /// <summary>
        /// If F2 runs rename, the key is not Delete, so the next check returns. Delete acts on the
        /// profiles list first and on the installed options list only when the profiles list does
        /// not hold focus.
        /// </summary>
        private void OnProfileManagerKeyDown(object sender, KeyEventArgs e)
        {
            var viewModel = this.DataContext as ProfileManagerViewModel;
            if (viewModel == null)
            {
                return;
            }

            if (e.Key == Key.F2 && viewModel.RenameCommand.CanExecute(null))
            {
                viewModel.RenameCommand.Execute(null);
            }

            if (e.Key != Key.Delete)
            {
                return;
            }

            if (this.profilesList.IsKeyboardFocusWithin && viewModel.DeleteProfileCommand.CanExecute(null))
            {
                viewModel.DeleteProfileCommand.Execute(null);
            }
            else if (this.installedOptionsList.IsKeyboardFocusWithin && viewModel.RemoveOptionCommand.CanExecute(null))
            {
                viewModel.RemoveOptionCommand.Execute(null);
            }
        }

        /// <summary>
        /// If the DataContext is not a ProfileManagerViewModel, closing goes ahead.
        /// </summary>
        private void ProfileManagerViewClosing(object sender, CancelEventArgs e)
        {
            var viewModel = this.DataContext as ProfileManagerViewModel;
            if (viewModel == null)
            {
                return;
            }

            // no user interaction allowed, while required restart
            e.Cancel = viewModel.RequiredRestartOperation != RequiredRestartOperation.None;
        }

        /// <summary>
        /// Returns true only when the DataContext is an IDropTarget and the drag data contains file
        /// paths as a string array. In every other case, files stays null or is not usable.
        /// </summary>
        private bool TryGetDropObjects(DragEventArgs e, out IDropTarget dropTarget, out string[] files)
        {
            dropTarget = this.DataContext as IDropTarget;
            files = null;

            if (dropTarget == null)
            {
                return false;
            }

            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return false;
            }

            files = e.Data.GetData(DataFormats.FileDrop) as string[];
            return files != null;
        }        
    }
}
