/*
 * Replaces the current solution with a new catalog solution. An open solution is first closed
 * through FileCloseCommand, and a false result from Close stops the command before anything is
 * created. The creation runs as the NewCatalogSolution CommandBase, whose Committed hook then
 * clears the transaction domain's transactions.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using System;

namespace Syritia.ObjectStoreUI.Commands
{
    /// <summary>
    /// Command to create a new catalog.
    /// </summary>
    public class FileNewCatalogCommand : ObjectStoreUICommand
    {
        public FileNewCatalogCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "File.NewCatalog";
        }
        public FileNewCatalogCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }

        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                if (Solution.IsOpen)
                {
                    if(!new FileCloseCommand(Component).Close())
                        return;
                }

                new NewCatalogSolution(ObjectStore).Execute();
            }
            catch (Exception)
            {
                // Any exception is replaced by the fixed NewCatalogFailed text, and the original
                // message is not shown.
                WriteError(Resources.NewCatalogFailed);
            }
        }

        public class NewCatalogSolution : CommandBase
        {
            public override string CommandName
            {
                get { return Resources.NewCatalogCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.NewCatalogCommandDescription; }
            }

            public NewCatalogSolution(IObjectStore objectStore) : base(objectStore)
            {
            }

            protected override void DoExecute()
            {
                ObjectStore.Solution.NewCatalog();
            }

            /// <summary>
            /// Receives the committed transaction and clears the transactions of its domain, so the
            /// cleared domain is the one that ran the NewCatalog call.
            /// </summary>
            public override void Committed(ITransaction transaction)
            {
                transaction.Domain.ClearTransactions();
            }



        }

    }

}
