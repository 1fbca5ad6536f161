/*
 * Tree node for the active SYRITIALib project, whose only child is a HardwareNode for the
 * project's hardware. Refresh keeps the existing hardware node and refreshes it when its logical
 * name still matches the project's hardware. Otherwise it replaces the child list with a new
 * HardwareNode. The node holds the project COM object and releases it on dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using SYRITIALib;
using JetBrains.Annotations;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    internal class ProjectNode : MpNodeBase
    {
        private const string iconName = @"Project@MPAdapterResources";
        [NotNull]
        private readonly Project activeProject;
        private readonly string projectPath;
        private string displayName;

        public ProjectNode(IMpConnectionData owner, [NotNull] Project activeProject)
            : base(owner, null, activeProject.Name, new List<MpNodeBase>(1), new List<IMpVariable>(0))
        {
            if (activeProject == null)
            {
                throw new ArgumentNullException("activeProject");
            }

            this.activeProject = activeProject;
            // FullName is read once and cached here, while the display name is read again from the
            // project on every Refresh.
            this.projectPath = activeProject.FullName;

            // Builds the HardwareNode child during construction, so the node has its child once
            // the constructor returns.
            Refresh();
        }

        public Project ActiveProject
        {
            get { return this.activeProject; }
        }

        public string ProjectPath
        {
            get { return this.projectPath; }
        }

        public override string DisplayName
        {
            get { return this.displayName; }
        }

        public override string IconName
        {
            get { return iconName; }
        }

        private HardwareNode Hardware
        {
            get
            {
                // Returns null when there are no children or when the first child is not a
                // HardwareNode; only SubNodes[0] is ever checked.
                if (this.SubNodes.Count == 0 ||
                    !(this.SubNodes[0] is HardwareNode))
                {
                    return null;
                }

                return (HardwareNode)this.SubNodes[0];
            }
        }

        public sealed override void Refresh()
        {
            using (MpMediator.GetLogger().CreateBracket(string.Format("Refreshing ProjectNode {0} and SubNodes (Thread ID {1})", this.DisplayName, Thread.CurrentThread.ManagedThreadId)))
            {
                this.displayName = this.activeProject.Name;

                // Matching logical names mean the same hardware, so it is refreshed in place and
                // its subtree is kept rather than rebuilt.
                if (this.Hardware != null &&
                    this.Hardware.ActiveHardware.LogicalName == this.activeProject.Hardware.LogicalName)
                {
                    this.Hardware.Refresh();
                    return;
                }

                List<MpNodeBase> updateList = new List<MpNodeBase>();

                AddNode(updateList, new HardwareNode(this, this.activeProject.Hardware));
                CommitLists(updateList);
            }
        }

        public override void CancelLoading()
        {
            foreach (var node in this.SubNodes)
            {
                node.CancelLoading();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Releases the project COM reference held by this node after the base disposal.
            if (this.activeProject != null)
            {
                Marshal.ReleaseComObject(this.activeProject);
            }
        }
    }
}
