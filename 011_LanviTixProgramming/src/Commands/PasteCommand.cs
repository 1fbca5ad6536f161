/*
 * Pastes the clipboard's IO items into one destination directory, which is worked out from the
 * current tree selection. The command listens to both selection and clipboard changes so that its
 * enabled state follows either one, and it removes both subscriptions in Dispose. The destination
 * is the single selected folder, or else the common parent of every selected program and folder.
 * After a paste, the whole clipboard is cleared if any pasted item was cut.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.Programming.Commands.Clipboard;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// With a shared creation policy, MEF hands out one instance of this command per container.
    /// </summary>
    [Export(typeof(TelveVo.UX.Shared.IActionItem)), PartCreationPolicy(CreationPolicy.Shared)]
    public class PasteCommand : ActionItem, IDisposable
    {
        private const string IconSource = "rPaste";

        private readonly ISelectionManager selectionManager;

        private readonly IProgramManagerProvider programManagerProvider;

        private readonly IClipboardManager clipboardManager;

        private readonly IMessageBoxService messageBoxService;

        [ImportingConstructor]
        public PasteCommand(
            [Import]      ISelectionManager           selectionManager,
            [Import]      IProgramManagerProvider       programManagerProvider,
            [Import]      IClipboardManager           clipboardManager,
            [Import]      IMessageBoxService          messageBoxService) 
            : base("PasteCommand", Resources.PasteCommand, PasteCommand.IconSource, null, "ButtonTool", true, true)
        {
            this.selectionManager = selectionManager;
            this.programManagerProvider = programManagerProvider;
            this.clipboardManager = clipboardManager;
            this.messageBoxService = messageBoxService;
            // The ActionItem base calls these delegates to decide whether the command is enabled
            // and to run it.
            this.canExecute = new Func<bool>(this.CanExecuteCommand);
            this.executeAction = new Action(this.ExecuteCommand);
            ContextFilter = "Teach";

            // These subscriptions are removed again in Dispose(bool), and while they exist the
            // event sources hold a reference to this instance.
            selectionManager.SelectionChanged += OnSelectionChanged;
            clipboardManager.ClipboardChanged += OnClipboardChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            selectionManager.SelectionChanged -= OnSelectionChanged;
            clipboardManager.ClipboardChanged -= OnClipboardChanged;
        }

        private void OnClipboardChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        private bool CanExecuteCommand()
        {
            // Any exception thrown while querying the clipboard or the selection disables the
            // command instead of escaping from the enablement check.
            try
            {
                // An empty clipboard disables paste, whatever is selected.
                if (clipboardManager.GetClipboardIoItems().Count() <= 0)
                {
                    return false;
                }

                var destinationDirectory = GetDestinationDirectory();

                // A destination that is missing or read-only disables paste.
                return destinationDirectory != null && !destinationDirectory.IsReadOnly;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private IManagedDirectory GetDestinationDirectory()
        {
            var files = selectionManager.GetSelection<IManagedProgram>();
            var folders = selectionManager.GetSelection<IManagedDirectory>();                      

            if (!files.Any() && !folders.Any())
            {
                return null;
            }

            // A lone selected folder is itself the target; two selected folders skip this branch
            // and are handled by the common-parent rule below.
            if ((files.Length == 0) && (folders.Length == 1))
            {
                return folders[0];
            }

            // The candidate parent is taken from the first program, or from the first folder if no
            // program is selected.
            var possibleDestination = files.FirstOrDefault()?.Parent ?? folders.FirstOrDefault()?.Parent;

            // Every selected item must share that parent; for example, programs A and B plus
            // folder X all under R1 give R1, but if B sits under R2 the result is null.
            if (files.All(p => p.Parent == possibleDestination) && folders.All(d => d.Parent == possibleDestination))
            {
                return possibleDestination;
            }           

            return null;
        }   

        private void ExecuteCommand()
        {
            var items = clipboardManager.GetClipboardIoItems();
            // The destination is worked out again here instead of being reused from
            // CanExecuteCommand.
            var destinationDirectory = GetDestinationDirectory();
            if (destinationDirectory == null)
            {
                return;
            }

            // The paste itself is done by the static routine, which receives the directory's
            // KrlDirectory together with the provider and the message box service.
            LanviTix.Programming.Commands.Clipboard.ClipboardPaste.StartExecute(items, destinationDirectory.KrlDirectory, programManagerProvider, messageBoxService);

            // A single cut item is enough to clear the whole clipboard after the paste.
            if (items.Any(i => i.IsCutOut))
            {
                clipboardManager.ClearClipboard();
            }
        }
    }    
}
