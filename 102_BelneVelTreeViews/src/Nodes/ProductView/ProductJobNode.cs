/*
 * Tree node for a product's job, named after the robot that executes it. Ahead of the job's
 * statements it lists either the job's user-defined subroutine or the robot's home positions.
 * Paths and command subroutines dropped onto it are wrapped in new execute statements, and
 * statements in the list get dedicated statement nodes. A change to the execution resource or to
 * the user-defined flag rebuilds the children, and every property change is relayed as a list
 * reset.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.Product;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    internal class ProductJobNode : DomainObjectsListNode
    {
        public ProductJobNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList)
            : base(domainObject, parentNode, domainObjectsList)
        {
        }

        public override bool AllowRename => false;

        public override string DisplayName
        {
            get
            {
                // With no execution resource a fixed no-robot text is shown; otherwise the
                // resource's default name fills the job format.
                return Object.ExecutionResource != null
                    ? string.Format(CultureInfo.CurrentUICulture, Resources.ProductJobNode, DefaultNameAttribute.GetValue(Object.ExecutionResource, CultureInfo.CurrentUICulture))
                    : Resources.ProductJobNodeNoRobot;
            }
            set
            {
            }
        }

        internal IJob Object
        {
            get { return base.Object as IJob; }
        }

        /// <summary>
        /// Called by the parent product node when the physical object used as execution resource
        /// changes, so bound views re-read the name.
        /// </summary>
        internal void UpdateExecutionResource()
        {
            OnPropertyChanged(this, new PropertyChangedEventArgs("ExecutionResource"));
        }

        protected override void AddPredefinedPreNodes()
        {
            // Only one kind of prefix appears: the user-defined job when the flag is set (nothing
            // if that job is null), otherwise the home positions.
            if (Object.UseUserDefinedJob)
            {
                ICommandSubroutineDescription userJob = Object.UserDefinedJob;
                if (userJob != null)
                {
                    InnerList.Add(new LandaliaTreeBaseNode(userJob, this));
                }
            }
            else
            {
                UpdateHomePositions();
            }
        }

        /// <summary>
        /// Returns a new execute statement that references the dropped path or subroutine. Any
        /// other type yields null, as does a creation that does not produce the expected interface;
        /// neededType is not consulted.
        /// </summary>
        protected override IDomainObject GetDomainObjectToMove(IDomainObject originalObject, Type neededType)
        {
            IStatement newObject = null;

            var origPath = originalObject as IPath;
            if (origPath != null)
            {
                newObject = Provider.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IExecutePathStatement)) as IExecutePathStatement;
                var statement = newObject as IExecutePathStatement;
                if (statement != null)
                {
                    statement.Path = origPath;
                }
            }
            else
            {
                var origJob = originalObject as ICommandSubroutineDescription;
                if (origJob != null)
                {
                    newObject = Provider.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IExecuteCommandStatement)) as IExecuteCommandStatement;
                    var statement = newObject as IExecuteCommandStatement;
                    if (statement != null)
                    {
                        statement.Command = origJob;
                    }
                }
            }
            return newObject;
        }

        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            // With a user-defined job, null is returned for every item, so no statement nodes are
            // produced.
            if (Object.UseUserDefinedJob)
            {
                return null;
            }
            if (originalObject is IExecutePathStatement)
            {
                return new Nodes.ProductView.StatementNodes.ExecutePathStatementNode(originalObject, this);
            }
            if (originalObject is IExecuteCommandStatement)
            {
                return new Nodes.ProductView.StatementNodes.ExecuteCommandNode(originalObject, this, false);
            }
            return new LandaliaTreeBaseNode(originalObject, this);
        }

        protected override void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(this, e);

            // Only these two properties change which children exist; other changes are covered by
            // the reset below.
            if (e.PropertyName == "ExecutionResource" || e.PropertyName == "UseUserDefinedJob")
            {
                UpdateInnerList();
            }
            OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private void UpdateHomePositions()
        {
            if (Object.ExecutionResource != null)
            {
                foreach (var home in Object.ExecutionResource.HomePositions)
                {
                    // Home nodes have AllowDelete set to false, so home positions cannot be
                    // removed through this tree.
                    InnerList.Add(new LandaliaTreeBaseNode(home, this) { AllowDelete = false });
                }
            }
        }
    }
}
