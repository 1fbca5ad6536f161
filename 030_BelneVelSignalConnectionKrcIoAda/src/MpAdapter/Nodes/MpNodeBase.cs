/*
 * Base for every node in the adapter's project tree. Each node keeps an owner, a parent, a fixed
 * logical name, a list of child nodes and a list of variables. The child list is mirrored into two
 * interface-typed copies, and the variable list into a signal-typed copy. Derived classes build
 * new lists during Refresh and publish them with CommitLists and CommitVariables, which swap all
 * related references under one lock so readers see matching lists. Dispose disposes the children
 * and the disposable variables once, guarded by a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Components;
using Syritia.SignalConnection;

using BelneVel.AtomsServices;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    internal abstract class MpNodeBase : IMpNode, ITreeItem, IDisposable
    {
        private readonly MpConnectionData owner;
        private readonly MpNodeBase parent;
        private readonly string logicalName;

        /// <summary>
        /// Separate locks let the child and variable lists be swapped independently; each lock
        /// guards only the reference swap and read, not enumeration of the returned list.
        /// </summary>
        private readonly object synchSubNodes = new object();
        private readonly object synchVariables = new object();

        private List<MpNodeBase> subNodes;
        /// <summary>
        /// Copies built by CommitLists and exposed through the explicit IMpNode and ITreeItem
        /// interface members.
        /// </summary>
        private IList<IMpNode> coSubNodes;
        private IList<ITreeItem> coSubItems;
        private List<IMpVariable> variables;
        private List<IIOSignal> variablesAsSignals;

        private bool disposed;

        protected MpNodeBase(IMpConnectionData owner, MpNodeBase parent, string logicalName)
            : this(owner, parent, logicalName, new List<MpNodeBase>(), new List<IMpVariable>(0))
        {
        }

        protected MpNodeBase(IMpConnectionData owner, MpNodeBase parent, string logicalName, List<MpNodeBase> subNodes, List<IMpVariable> variables)
        {
            // Runs before owner and parent are assigned, so the commit methods must not depend on
            // them.
            this.CommitLists(subNodes);
            this.CommitVariables(variables);

            // A direct cast: an owner of another IMpConnectionData type throws
            // InvalidCastException, while null passes through.
            this.owner = (MpConnectionData)owner;
            this.logicalName = logicalName;
            this.parent = parent;
            this.disposed = false;
        }

        ~MpNodeBase()
        {
            this.Dispose(false);
        }

        public abstract string DisplayName { get; }

        public abstract string IconName { get; }

        public IMpConnectionData Owner
        {
            get
            {
                return this.owner;
            }
        }

        public IMpNode Parent
        {
            get
            {
                return this.parent;
            }
        }

        public virtual object Tag
        {
            get
            {
                return this.LogicalName;
            }
        }

        public IList<MpNodeBase> SubNodes
        {
            get
            {
                // Returns the live list reference, not a copy; the Refresh methods copy it before
                // working on it.
                lock (this.synchSubNodes)
                {
                    return this.subNodes;
                }
            }
        }

        public virtual IOType SignalTypes
        {
            get
            {
                return IOType.Input | IOType.Output;
            }
        }

        public virtual IList<IIOSignal> Signals
        {
            get
            {
                lock (this.synchVariables)
                {
                    return this.variablesAsSignals;
                }
            }
        }

        public virtual IList<IMpVariable> Variables
        {
            get
            {
                lock (this.synchVariables)
                {
                    return this.variables;
                }
            }
        }

        public string LogicalName
        {
            get
            {
                return this.logicalName;
            }
        }

        public virtual bool SupportVariables
        {
            get
            {
                return false;
            }
        }

        IEnumerable<IMpNode> IMpNode.SubNodes
        {
            get
            {
                lock (this.synchSubNodes)
                {
                    return this.coSubNodes;
                }
            }
        }

        IEnumerable<ITreeItem> ITreeItem.SubItems
        {
            get
            {
                lock (this.synchSubNodes)
                {
                    return this.coSubItems;
                }
            }
        }

        protected ICommonResourceService2 ResourceService
        {
            get
            {
                return this.owner.ResourceService;
            }
        }

        /// <summary>
        /// Only appends to the list; nothing becomes visible until CommitLists publishes that list.
        /// </summary>
        public static void AddNode(List<MpNodeBase> updateList, MpNodeBase node)
        {
            updateList.Add(node);
        }

        public abstract void Refresh();

        public abstract void CancelLoading();

        public override string ToString()
        {
            return this.DisplayName;
        }

        public void Dispose()
        {
            if (!this.disposed)
            {
                this.Dispose(true);
            }
        }

        protected void CommitLists(List<MpNodeBase> newSubNodes)
        {
            lock (this.synchSubNodes)
            {
                // A null input makes all three fields null. Otherwise each copy keeps only the
                // items implementing its interface, in the same order.
                this.coSubNodes = newSubNodes == null ? null : newSubNodes.OfType<IMpNode>().ToList();
                this.coSubItems = newSubNodes == null ? null : newSubNodes.OfType<ITreeItem>().ToList();
                this.subNodes = newSubNodes;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only dispose if we have not been disposed yet
            if (this.disposed)
            {
                return;
            }
            
            // Each child disposes its own children in turn, so disposing one node tears down its
            // whole subtree.
            lock (this.synchSubNodes)
            {
                if (this.subNodes != null)
                {
                    foreach (var subNode in this.subNodes)
                    {
                        subNode.Dispose();
                    }
                }
            }

            lock (this.synchVariables)
            {
                if (this.variables != null)
                {
                    // Only variables that implement IDisposable are disposed; the others are left
                    // as they are.
                    foreach (var variable in this.variables.OfType<IDisposable>())
                    {
                        variable.Dispose();
                    }
                }
            }
            // Set last, so any later call through Dispose or the finalizer returns early.
            this.disposed = true;
        }

        protected object GetMpObjectByFullName(string fullName)
        {
            return this.owner.GetMpObjectByFullName(fullName);
        }

        protected void AddVariable(List<IMpVariable> variablesUpdateList, IMpVariable variable)
        {
            variablesUpdateList.Add(variable);
        }

        protected void CommitVariables(List<IMpVariable> variablesUpdateList)
        {
            lock (this.synchVariables)
            {
                // Every variable is cast to IIOSignal; one that does not implement it throws
                // InvalidCastException before either field changes.
                this.variablesAsSignals = variablesUpdateList == null ? null : variablesUpdateList.Select(v => (IIOSignal)v).ToList();
                this.variables = variablesUpdateList;
            }
        }
    }
}
