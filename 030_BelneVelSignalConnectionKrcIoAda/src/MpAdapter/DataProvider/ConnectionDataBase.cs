/*
 * Base for connection data bound to a project of type T. It stores the project and a connection
 * mode fixed at construction, and declares the abstract members derived classes use to expose
 * nodes and variables. It also offers public raise methods for its three change events. The
 * project is exposed both typed and, through the interface, as IMpProjectData.
 */
using System;
using System.Collections.Generic;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    public abstract class ConnectionDataBase<T>
        : IMpConnectionData
        where T : IMpProjectData
    {
        private readonly T project;

        public event EventHandler NodesChanged;

        public event EventHandler VariablesChanged;

        public event EventHandler<MpVariableRenamedEventArgs> VariableRenamed;

        public T Project
        {
            get { return project; }
        }

        /// <summary>
        /// Only assigned in the constructor, so the mode cannot change later.
        /// </summary>
        public MpConnectionMode ConnectionMode { get; private set; }

        /// <summary>
        /// Explicit implementation that returns the same project object, typed as IMpProjectData
        /// for interface callers.
        /// </summary>
        IMpProjectData IMpConnectionData.Project
        {
            get { return project; }
        }

        public abstract IEnumerable<ITreeItem> Nodes { get; }

        public abstract IEnumerable<IMpNode> AllNodes { get; }

        public abstract IDictionary<string, IMpVariable> AllVariables { get; }

        public abstract bool IsLoaded { get; }

        public abstract IMpVariable GetVariable(string fullName);

        public abstract IMpNode GetNode(string variableFullName);

        public abstract void WaitForLoaded(Action<double> progressPercentReporter);

        protected ConnectionDataBase(T project, MpConnectionMode connectionMode)
        {
            this.project = project;
            ConnectionMode = connectionMode;
        }

        /// <summary>
        /// Public and virtual, so outside code can trigger the event and derived classes can change
        /// how it is raised.
        /// </summary>
        public virtual void RaiseVariablesChanged()
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a null dereference.
            var variablesChangedHandler = VariablesChanged;
            if (variablesChangedHandler != null) variablesChangedHandler(this, EventArgs.Empty);
        }

        public virtual void RaiseVariableRenamed(MpVariableRenamedEventArgs e)
        {
            var variableRenamedHandler = VariableRenamed;
            if (variableRenamedHandler != null) variableRenamedHandler(this, e);
        }

        public virtual void RaiseNodesChanged()
        {
            var nodesChangedHandler = NodesChanged;
            if (nodesChangedHandler != null) nodesChangedHandler(this, EventArgs.Empty);
        }
    }
}
