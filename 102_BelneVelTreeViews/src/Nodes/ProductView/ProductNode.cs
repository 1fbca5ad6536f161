/*
 * Tree node for one product in a cell, with one ProductJobNode child per job of the product. While
 * assigned to a tag, it listens to the cell's physical objects and the product's job list and
 * keeps the children in step with added and removed jobs. EnsureJobs runs on assignment and
 * whenever a physical object is added. Inside a transaction, it creates a job with a new
 * subroutine for each kinematic machine that has no job of this product carrying a user-defined
 * job. Removing or changing physical objects clears dangling execution resources or refreshes the
 * affected job's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    class ProductNode : LandaliaTreeBaseNode
    {
        /// <summary>
        /// Both lists are cached on first access; jobs stays null while there is no product object,
        /// and physicalObjects while there is no cell.
        /// </summary>
        private IDomainObjectList<IJob> jobs;
        private IDomainObjectList<IPhysicalObject> physicalObjects;

        public ProductNode(IDomainObject domainObject, NodeObject parentNode)
            : base(domainObject, parentNode)
        {
            // The cell is taken from the product's parent. A parent of another type leaves Cell
            // null, which empties the children and turns off physical-object tracking.
            Cell = domainObject.Parent as ICell;
        }

        public override string DisplayName
        {
            // A product named "P" with identifier "42" fills the resource format with both values;
            // an empty identifier is replaced by a not-defined text.
            get => string.Format(Resources.ProductNumberFormat, base.DisplayName,
                string.IsNullOrEmpty(Product.Identifier) ? Resources.ProductIdentifierNotDefined : Product.Identifier);

            set => base.DisplayName = value;
        }

        public override string EditableDisplayName => base.DisplayName;

        public IDomainObjectList<IJob> Jobs
        {
            get
            {
                if (jobs == null && Object != null)
                {
                    jobs = Product.Jobs;
                }

                return jobs;
            }
        }

        public IDomainObjectList<IPhysicalObject> PhysicalObjects
        {
            get
            {
                if (physicalObjects == null && Cell != null)
                {
                    physicalObjects = Cell.PhysicalObjects;
                }

                return physicalObjects;
            }
        }

        protected ICell Cell { get; private set; }

        private IProduct Product => Object as IProduct;

        /// <summary>
        /// Subscriptions are made before EnsureJobs, so the jobs it adds reach OnJobsListChanged
        /// and become nodes.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            if (PhysicalObjects != null)
            {
                PhysicalObjects.ListChanged += OnPhysicalObjectsListChanged;
            }
            if (Jobs != null)
            {
                Jobs.ListChanged += OnJobsListChanged;
            }
            EnsureJobs();
        }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            // Checks the cached fields rather than the properties, so unassigning never triggers a
            // first lazy load just to unsubscribe.
            if (physicalObjects != null)
            {
                PhysicalObjects.ListChanged -= OnPhysicalObjectsListChanged;
            }
            if (jobs != null)
            {
                Jobs.ListChanged -= OnJobsListChanged;
            }
        }

        protected override void UpdateInnerList()
        {
            InnerList.Clear();
            if (Cell == null)
            {
                return;
            }

            // Count - startIndex is the number of jobs added so far, so each job goes right after
            // the previous one, in product order.
            int startIndex = Count;
            foreach (IJob job in Product.Jobs)
            {
                AddJob(job, Count - startIndex);
            }
        }

        private void AddJob(IJob job, int index)
        {
            InnerList.Insert(index, new ProductJobNode(job, this, job.Tasks));
        }

        private void EnsureExecutionResourceIsNull()
        {
            foreach (object node in InnerList)
            {
                var job = ((NodeObject)node).Object as IJob;
                // A job whose robot is no longer among the cell's physical objects loses its
                // execution resource; every affected job is cleared in one pass.
                if (job != null && job.ExecutionResource != null && !PhysicalObjects.Contains(job.ExecutionResource))
                {
                    job.ExecutionResource = null;
                }
            }
        }

        private void EnsureExecutionResourceUpdate(IPhysicalObject physicalObject)
        {
            // Stops at the first matching job, so only one job node is refreshed when several jobs
            // share the changed object.
            for (int i = 0; i < Count; i++)
            {
                var jobNode = InnerList[i] as ProductJobNode;
                if (jobNode != null && jobNode.Object.ExecutionResource == physicalObject)
                {
                    jobNode.UpdateExecutionResource();
                    return;
                }
            }
        }

        private void EnsureJobs()
        {
            bool ownTransaction;
            // StartTransactionIf reports whether a transaction was opened here, and the commit
            // below passes that flag back. If starting throws InvalidOperationException, no jobs
            // are created at all.
            try
            {
                ownTransaction = Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Add jobs");
            }
            catch (InvalidOperationException)
            {
                return;
            }

            foreach (IPhysicalObject physObj in PhysicalObjects ?? Enumerable.Empty<IPhysicalObject>())
            {
                if (physObj is IKinematicMachine)
                {
                    IKinematicMachine km = (IKinematicMachine)physObj;

                    // The machine's IJob customers are narrowed below to those whose parent is
                    // this product.
                    IList<IDomainObject> relatedJobs = km.GetCustomers(typeof(IJob));

                    // Any looks at every job of this product for the robot; when none has a
                    // subroutine it gives false, so a new one is created.
                    if (!(relatedJobs != null && relatedJobs.Where(tempJob => tempJob.Parent == Product).Any(tempJob => ((IJob)tempJob).UserDefinedJob != null)))
                    {
                        // The new job gets a subroutine named after the product's default name and
                        // the machine as execution resource. It is added to the product's jobs
                        // last, which reaches OnJobsListChanged while subscribed.
                        var job = Provider.ObjectStore.CreateDomainObject<IJob>(null);

                        if (job != null)
                        {
                            new AddSubroutineCommand(Provider.ObjectStore, job, Product.DefaultName(), "KRL", string.Empty, CodeSnippetStorageType.Reference).Execute();

                            job.ExecutionResource = km;

                            Jobs.Add(job);
                        }
                    }
                }
            }

            Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction(ownTransaction);
        }

        private void OnJobsListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
            case ListChangedType.ItemAdded:
                // Added and deleted items first adjust the child list at the same index, then fall
                // through to forward the event; other change types refresh the whole node.
                AddJob(Jobs[e.NewIndex], e.NewIndex);
                goto case ListChangedType.ItemChanged;

            case ListChangedType.ItemDeleted:
                InnerList.RemoveAt(e.NewIndex);
                goto case ListChangedType.ItemChanged;

            case ListChangedType.ItemChanged:
                OnListChanged(this, e);
                break;

            default:
                RefreshNode();
                break;
            }
        }

        private void OnPhysicalObjectsListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
            case ListChangedType.ItemAdded:
                EnsureJobs();
                break;

            case ListChangedType.ItemDeleted:
                EnsureExecutionResourceIsNull();
                break;

            case ListChangedType.ItemChanged:
                // NewIndex locates the changed physical object in the cell's list.
                EnsureExecutionResourceUpdate(PhysicalObjects[e.NewIndex]);
                break;
            }
        }
    }
}
