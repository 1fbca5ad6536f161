/*
 * Handles keyboard input for repository tree nodes. Ctrl+V on an existing directory copies the
 * files on the clipboard's file drop list into that directory. Delete removes the selected nodes,
 * but only when every one of them allows deletion. Each handler returns true when it acted and
 * false to let the key pass on; the factory passed to the constructor supplies the message box for
 * the delete path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    public class ModuleKeyboardHandler : IKeyboardHandler
    {
        public ModuleKeyboardHandler(IWorkOnlineFactory workOnlineFactory)
        {
            WorkOnlineFactory = workOnlineFactory;
        }

        public bool OnKeyDown(NodeViewModel node, KeyEventArgs args)
        {
            // Either Ctrl key counts, so left and right Ctrl behave the same.
            if (args.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || args.KeyboardDevice.IsKeyDown(Key.RightCtrl))
            {
                if (args.Key == Key.V)
                {
                    List<string> filesToCopy = System.Windows.Clipboard.GetFileDropList().OfType<string>().ToList();
                    // Only directory nodes accept a paste; for any other node the key falls
                    // through to false.
                    ExistingDirectoryViewModel directoryNode = node as ExistingDirectoryViewModel;
                    if (directoryNode != null)
                    {
                        WorkOnline.FileOperationsUtil.FileOperation.Copy(directoryNode.Directory.FullPath, filesToCopy, directoryNode.MessageBox);
                        return true;
                    }
                }
            }
            return false;
        }

        public bool OnKeyDown(IList<NodeViewModel> selectedNodes, KeyEventArgs args)
        {
            if (args.Key != Key.Delete)
            {
                return false;
            }
            // One node that refuses deletion cancels the whole action and leaves the key
            // unhandled; an empty selection passes All and goes on.
            if (!selectedNodes.All(n => n.CanDelete()))
            {
                return false;
            }
            // Holding Shift passes false to DeleteSelection, which decides what each flag value
            // means.
            var shouldBeDeleted = !RepositoryTreeUtil.IsShiftKeyDown(args.KeyboardDevice);

            RepositoryTreeUtil.DeleteSelection(selectedNodes, shouldBeDeleted, WorkOnlineFactory.CreateMessageBox());
            return true;
        }

        public IWorkOnlineFactory WorkOnlineFactory { get; private set; }
    }
}
