/*
 * Replaces the current solution with a new clipboard solution, following the same sequence as a
 * new catalog. Any open solution is closed through FileCloseCommand, the command stops if Close
 * returns false, and then NewClipboardSolution runs. That CommandBase calls Solution.NewClipboard
 * and, once committed, clears the transactions of its domain.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using System;

namespace Syritia.ObjectStoreUI.Commands
{
    public class FileNewClipboardCommand : ObjectStoreUICommand
    {
        public FileNewClipboardCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "File.NewClipboard";
        }
        public FileNewClipboardCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }

        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                if (Solution.IsOpen)
                {
                    if (!new FileCloseCommand(Component).Close())
                        return;
                }

                new NewClipboardSolution(ObjectStore).Execute();
            }
            catch (Exception)
            {
                // The exception itself is discarded; the user sees only the NewClipboardFailed
                // resource text.
                WriteError(Resources.NewClipboardFailed);
            }
        }

        public class NewClipboardSolution : CommandBase
        {
            public override string CommandName
            {
                get { return Resources.NewClipboardCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.NewClipboardCommandDescription; }
            }

            public NewClipboardSolution(IObjectStore objectStore) : base(objectStore)
            {
            }

            protected override void DoExecute()
            {
                ObjectStore.Solution.NewClipboard();
            }

            /// <summary>
            /// Clears the domain of the committed transaction, the one that created the clipboard
            /// solution.
            /// </summary>
            public override void Committed(ITransaction transaction)
            {
                transaction.Domain.ClearTransactions();
            }



        }

    }

}
