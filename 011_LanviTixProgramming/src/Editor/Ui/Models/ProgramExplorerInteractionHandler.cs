/*
 * Connects the program explorer view to the editor's commands, clipboard and message bus. Explorer
 * gestures such as delete, open, cut, copy and paste go to the matching command of owner.Commands
 * after a CanExecute check, and Escape drops a pending cut. Rename request messages from the event
 * aggregator become RequestRename events. Clipboard changes become CutOutItemsChanged events that
 * list the cut-out programs and folders of the active program manager. The constructor subscribes
 * to the aggregator and to ClipboardChanged, and Dispose removes both subscriptions.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Programming.Menu;
using LanviTix.Programming.Messages;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;
using BelneVel.Krl2.Io;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Models
{
    internal partial class ProgramExplorerInteractionHandler : IProgramExplorerInteractionHandler, IHandle<DirectoryRenameRequestMessage>, IHandle<ProgramRenameRequestMessage>
    {
        private readonly LandaliaProgramEditorContext owner;
        private bool disposed;
        /// <summary>
        /// The last args raised through CutOutItemsChanged, kept so that an unchanged cut-out state
        /// does not raise the event again.
        /// </summary>
        private ProgramExplorerCutOutItemsChangedEventArgs lastCutOutArgs;

        public ProgramExplorerInteractionHandler(LandaliaProgramEditorContext owner)
        {
            this.owner = owner;
            // owner.Commands must already exist when this handler is built, because the context
            // menu resolves its entries through GetCommand.
            ContextMenu = owner.Commands.CreateContextMenu("ProgramsContextMenu");
            // Registers this instance for the IHandle rename messages; only Dispose(true) removes
            // this subscription and the ClipboardChanged handler.
            owner.Environment.EventAggregator.Subscribe(this);
            owner.Environment.ClipboardManager.ClipboardChanged += OnClipboardChanged;
        }

        /// <inheritdoc />
        public event EventHandler<ProgramExplorerRenameRequestEventArgs> RequestRename;

        /// <inheritdoc />
        public event EventHandler<ProgramExplorerCutOutItemsChangedEventArgs> CutOutItemsChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public void Handle(DirectoryRenameRequestMessage message)
        {
            if (message.IsHandled)
            {
                return;
            }

            var eventArgs = new ProgramExplorerRenameRequestEventArgs(message.Directory);
            RequestRename?.Invoke(this, eventArgs);
            // Copies the subscribers' verdict back to the message so that later listeners see it
            // as handled; with no RequestRename subscriber, the args' own IsHandled value is
            // copied.
            message.IsHandled = eventArgs.IsHandled;
        }

        /// <inheritdoc />
        public void Handle(ProgramRenameRequestMessage message)
        {
            // ignore if rename was handled by other listeners before
            if (message.IsHandled)
            {
                return;
            }

            var eventArgs = new ProgramExplorerRenameRequestEventArgs(message.Program);
            RequestRename?.Invoke(this, eventArgs);
            message.IsHandled = eventArgs.IsHandled;
        }

        /// <inheritdoc />
        public ContextMenuItems ContextMenu { get; }

        /// <inheritdoc />
        public void ExplorerDelete()
        {
            var command = owner.Commands.ProgramTreeDeleteCommand;
            // The null-conditional comparison returns early both when no such command was found in
            // the registry and when the command cannot execute.
            if (command?.CanExecute != true)
            {
                return;
            }

            command.Execute();
        }

        /// <inheritdoc />
        public void ExplorerDoubleClicked()
        {
            var command = owner.Commands.OpenProgramCommand;
            if (command?.CanExecute != true)
            {
                return;
            }

            command.Execute();
        }

        /// <inheritdoc />
        public void ExplorerCut()
        {
            var command = owner.Commands.CutCommand;
            if (command?.CanExecute != true)
            {
                return;
            }

            command.Execute();
        }

        /// <inheritdoc />
        public void ExplorerCopy()
        {
            var command = owner.Commands.CopyCommand;
            if (command?.CanExecute != true)
            {
                return;
            }

            command.Execute();
        }

        /// <inheritdoc />
        public void ExplorerPaste()
        {
            var command = owner.Commands.PasteCommand;
            if (command?.CanExecute != true)
            {
                return;
            }

            command.Execute();
        }

        /// <inheritdoc />
        public void ExplorerEscape()
        {
            var clipboard = owner.Environment.ClipboardManager;
            var clipboardItems = clipboard.GetClipboardIoItems();
            // The clipboard is cleared only if it holds at least one cut-out item; a clipboard of
            // plain copies survives Escape.
            if (clipboardItems.Any(i => i.IsCutOut))
            {
                clipboard.ClearClipboard();
            }
        }

        /// <summary>
        /// Disposes or unsubscribes managed resources.
        /// </summary>
        /// <param name="disposing"><c>True</c> if called from <see cref="Dispose()" />; otherwise if called from destructor.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Unsubscribing happens only on explicit disposal; disposed is set either way, so
                // a second call does nothing.
                if (disposing)
                {
                    owner.Environment.EventAggregator.Unsubscribe(this);
                    owner.Environment.ClipboardManager.ClipboardChanged -= OnClipboardChanged;
                }
            }

            disposed = true;
        }

        private void OnClipboardChanged(object sender, EventArgs e)
        {
            // CutOutItemsChanged is raised only when the new args differ, by their Equals, from
            // the last raised ones, so clipboard changes that leave the cut-out set unchanged stay
            // silent.
            var args = GetCutOutChangedArgsFromClipboard();
            if (args.Equals(lastCutOutArgs))
            {
                return;
            }

            CutOutItemsChanged?.Invoke(this, args);
            lastCutOutArgs = args;
        }

        private ProgramExplorerCutOutItemsChangedEventArgs GetCutOutChangedArgsFromClipboard()
        {
            var clipboardItems = owner.Environment.ClipboardManager.GetClipboardIoItems();
            // The shared NoCutOutItems instance covers an empty clipboard and a clipboard of
            // copies only; once any item is cut out, the loop below examines every clipboard item,
            // not only the cut ones.
            if (clipboardItems.Count == 0 || clipboardItems.All(c => !c.IsCutOut))
            {
                return ProgramExplorerCutOutItemsChangedEventArgs.NoCutOutItems;
            }

            var cutOutFolders = new System.Collections.Generic.List<IManagedDirectory>();
            var cutOutPrograms = new System.Collections.Generic.List<IManagedProgram>();
            
            foreach (var clipboardItem in clipboardItems)
            {
                switch (clipboardItem.SimItem)
                {
                    case IKrlFile file:
                    {
                        // Files outside the active program manager's file system root are skipped;
                        // the rest are mapped to their managed program, and a program already
                        // collected is not added twice.
                        if (!Equals(file.GetRoot(), owner.ActiveProgramManager?.KrlFileSystem.Root))
                        {
                            continue;
                        }

                        var program = owner.ActiveProgramManager?.GetProgram(file);
                        if (program != null && !cutOutPrograms.Contains(program))
                        {
                            cutOutPrograms.Add(program);
                        }

                        break;
                    }
                    case IKrlDirectory folder:
                    {
                        // Folders under the same root are looked up by full path; unlike programs,
                        // they get no duplicate check.
                        if (Equals(folder.GetRoot(), owner.ActiveProgramManager?.KrlFileSystem.Root))
                        {
                            var result = owner.ActiveProgramManager?.GetDirectory(folder.FullPath);
                            if (result != null)
                            {
                                cutOutFolders.Add(result);
                            }
                        }

                        break;
                    }
                }
            }

            // Example: a cut file under the active root together with a folder from another file
            // system yields one program and no folders.
            return new ProgramExplorerCutOutItemsChangedEventArgs(cutOutFolders, cutOutPrograms);
        }
    }
}
