/*
 * List node of statements or actions that turns execute-path and execute-command items into their
 * dedicated nodes, with commands shown using the action icon. CanAdd always refuses additions.
 * When the node has an independent parent, its Object is a cached string wrapper of its display
 * name instead of the domain object.
 */
using System;
using System.Windows.Forms;

using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms;
using BelneVel.Atoms.Actions;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    internal class StatementsListNode : DomainObjectsListNode
    {
        private StringWrapper obj;

        public StatementsListNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList, string displayName, string toolTip)
            : base(domainObject, parentNode, domainObjectsList, displayName, toolTip)
        {
        }

        public StatementsListNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList)
            : base(domainObject, parentNode, domainObjectsList)
        {
        }

        public override object Object
        {
            get => IsIndependentParent ? obj ?? (obj = new StringWrapper(DisplayName)) : base.Object;
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            // Actions are unwrapped to their statement before the type check, so both kinds get
            // the same node types, while each node still receives the original object.
            IStatement statement = GetStatementObject(originalObject);

            if (statement is IExecutePathStatement)
            {
                return new Nodes.ProductView.StatementNodes.ExecutePathStatementNode(originalObject, this);
            }

            if (statement is IExecuteCommandStatement)
            {
                return new Nodes.ProductView.StatementNodes.ExecuteCommandNode(originalObject, this, true);
            }

            // Any other statement, or no statement at all, falls back to the base list node.
            return base.GetListItemNode(originalObject);
        }

        /// <summary>
        /// Same lookup as GetStatement in ExecutePathStatementNode but without a type filter; null
        /// input yields null because both casts fail.
        /// </summary>
        private static IStatement GetStatementObject(IDomainObject originalObject)
        {
            // try statement
            IStatement statement = originalObject as IStatement;

            if (statement == null)
            {
                // try action
                IAction action = originalObject as IAction;
                if (action != null)
                {
                    statement = action.Statement;
                }
            }
            return statement;
        }
    }
}
