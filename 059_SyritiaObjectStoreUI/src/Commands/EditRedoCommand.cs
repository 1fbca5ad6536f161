/*
 * Redoes the next transaction in whichever transaction domain is current for the UI. The command
 * is enabled only when that domain has a NextRedo. Both the state check and the execution resolve
 * the domain afresh through CurrentTransactionDomain, so they read it from the same source.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.Properties;
using Syritia.UIFramework;
using System.ComponentModel;

namespace Syritia.ObjectStoreUI.Commands
{
    public class EditRedoCommand : ObjectStoreUICommand
    {
        public EditRedoCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Edit.Redo";
        }
        public EditRedoCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }

        protected override void OnExecute(object? context, params object?[] parameters)
        {
            CurrentTransactionDomain.Redo();
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            ITransactionDomain? ti = CurrentTransactionDomain;
            if (Solution == null || !Solution.IsOpen || ti == null || ti.NextRedo == null)
                return CommandStates.None;

            return CommandStates.Enabled;
        }

        /// <summary>
        /// A domain stored in the UI framework context under the SelectedTransactionDomain key
        /// takes precedence. If that context is absent, or its value is not an ITransactionDomain,
        /// the object store's CurrentTransactionDomain is used.
        /// </summary>
        private ITransactionDomain? CurrentTransactionDomain
        {
            get
            {
                IContext cd = Component.UIFramework.GetContext("Syritia.ObjectStoreUI.SelectedTransactionDomain");
                if (cd != null)
                {
                    ITransactionDomain? ti = cd.Value as ITransactionDomain;
                    if (ti != null)
                        return ti;
                }
                return ObjectStore.CurrentTransactionDomain;
            }
        }
    }
}
