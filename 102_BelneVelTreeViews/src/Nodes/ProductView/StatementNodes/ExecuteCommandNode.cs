/*
 * Node for an execute-command statement, or for an action that wraps one, named after the command
 * it runs and not renameable. The statement is found through
 * ExecutePathStatementNode.GetStatement. When none is found, the base name is used, and a missing
 * command gives a fixed text. With showAsAction set, as statement lists do, the node uses the tree
 * action icon instead of the base image.
 */
using System.Globalization;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms.Actions;

namespace BelneVel.TreeViews.Nodes.ProductView.StatementNodes
{
    internal class ExecuteCommandNode : LandaliaTreeBaseNode
    {
        private readonly bool showAsAction;

        public ExecuteCommandNode(IDomainObject domainObject, NodeObject parentNode, bool showAsAction)
            : base(domainObject, parentNode)
        {
            this.showAsAction = showAsAction;
        }

        public override string DisplayName
        {
            get
            {
                IExecuteCommandStatement statement = ExecutePathStatementNode.GetStatement<IExecuteCommandStatement>(Object);

                if (statement == null)
                {
                    return base.DisplayName;
                }

                return statement.Command == null
                    ? Resources.NoCommandAssignedToExecuteStatement
                    : string.Format(CultureInfo.CurrentUICulture, Resources.ExecuteCommand, DefaultNameAttribute.GetValue(statement.Command, CultureInfo.CurrentUICulture));
            }
            // Values are discarded because the name is derived.
            set
            {
            }
        }

        public override bool AllowRename => false;

        public override object Image
        {
            get
            {
                if (!showAsAction)
                {
                    return base.Image;
                }

                return ResourceService.GetIcon("TreeAction.Icon");
            }
        }
    }
}
