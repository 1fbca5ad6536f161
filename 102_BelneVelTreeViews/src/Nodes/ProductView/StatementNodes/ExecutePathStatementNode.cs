/*
 * Node for an execute-path statement, named after the path it executes, plus a shared helper that
 * finds a statement either directly or inside an action.
 */
using System.Globalization;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms.Actions;

namespace BelneVel.TreeViews.Nodes.ProductView.StatementNodes
{
    internal class ExecutePathStatementNode : LandaliaTreeBaseNode
    {
        public ExecutePathStatementNode(IDomainObject executePathStatement, NodeObject parentNode)
            : base(executePathStatement, parentNode)
        {
        }

        public override string DisplayName
        {
            get
            {
                // Falls back to the base name when neither the object nor its action holds an
                // execute-path statement.
                IExecutePathStatement statement = GetStatement<IExecutePathStatement>(Object);

                if (statement == null)
                {
                    return base.DisplayName;
                }

                // A null path gives a fixed no-path text; otherwise the path's default name fills
                // the execute-path format.
                return statement.Path == null
                    ? Resources.NoPathAssignedToExecuteStatement
                    : string.Format(CultureInfo.CurrentUICulture, Resources.ExecutePath, DefaultNameAttribute.GetValue(statement.Path, CultureInfo.CurrentUICulture));
            }
            set
            {
            }
        }

        public override bool AllowRename => false;
        
        /// <summary>
        /// Returns null for a non-domain object; returns the object itself when it is a T; returns
        /// an action's statement when that statement is a T. Anything else, including an action
        /// that holds a different statement type, yields null.
        /// </summary>
        internal static T GetStatement<T>(object @object)
            where T : class, IStatement
        {
            IDomainObject domainObject = @object as IDomainObject;
            if (domainObject == null)
            {
                return default(T);
            }

            // try statement
            T statement = domainObject as T;

            if (statement == null)
            {
                // try action
                IAction action = domainObject as IAction;
                if (action != null)
                {
                    statement = action.Statement as T;
                }
            }
            return statement;
        }
    }
}
