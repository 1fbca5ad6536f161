/*
 * Builds and maintains the project tree view for a project, its DtmProxy devices and their
 * FdtChannelProxy channels, and turns tree gestures into container operations. CreateNodeObject
 * maps each project object to a RootNode, DtmNode or ChannelNode. Container events (topology, DTM
 * state, name changes) are routed to refresh or notify the matching node. Drag-and-drop checks and
 * operations, label editing with optional unique-name rules, double-click and context menus all
 * end in calls on SyritiaFdtContainer. The updateSuspended flag is shared state: while it is set,
 * UpdateTree does nothing, and clearing it through SuspendUpdateTree triggers the refresh that was
 * held back.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.UI.Controls;
using Syritia.Fdt.UI;
using Syritia.ObjectStoreUI.Views;
using Syritia.Fdt.Mediator;
using Syritia.UIFramework;
using Syritia.ObjectStoreUI.StructureProvider;
using Syncfusion.Windows.Forms.Tools;
using Syritia.Fdt.Services.Manager;
using System.Collections.Generic;

namespace Syritia.Fdt.Services.FdtNodes {
	/// <summary>
	/// Initialize must run before any handler here, because it fetches the mediator and container
	/// and subscribes to the container events.
	/// </summary>
	internal class FDTStructureProvider : FdtStructureProviderBase, IFdtService {

		/// <summary>
		/// Assigned through the RootNode property so that OnRootChanged fires; created in
		/// CreateNodeObject when the object is an IProject.
		/// </summary>
		protected BaseNode rootNode;
		protected ContextMenuManager contextMenuManager;
		/// <summary>
		/// While true, UpdateTree returns at once; only SuspendUpdateTree(false, ...) clears it,
		/// and that call also refreshes the tree.
		/// </summary>
		protected bool updateSuspended;
		/// <summary>
		/// Obtained with an "as" cast in Initialize, so it may be null; every use checks it first.
		/// </summary>
		protected IFdtMediator2 fdtMediator;
		protected ISyritiaFdtContainer fdtContainer;

        /// <summary>
        /// The Tag value enables renaming: IsDtmRenamingEnabled tests it and Initialize passes the
        /// same test to ContextMenuManager.
        /// </summary>
        protected DtmNameDisplayPattern dtmNameDisplayPattern;

        /// <summary>
        /// Remembers the tree control whose edit events are already hooked, so rebuilding the root
        /// for the same control does not subscribe the handlers a second time.
        /// </summary>
        private Control initializedTreeControl;

		private BaseNode RootNode {
			get {
				return this.rootNode;}
			set {
				this.rootNode = value;
				this.OnRootChanged();
			}
		}

		/// <summary>
		/// Order matters: the services and event subscriptions must exist before the first
		/// UpdateTree, and the context menu manager reads dtmNameDisplayPattern.
		/// </summary>
		protected override void Initialize() {
			base.Initialize();

			fdtMediator = Site.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
			fdtContainer = Site.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
			this.AttachFdtContainerEvents();

			this.UpdateTree(true, null);
			this.contextMenuManager = new ContextMenuManager(dtmNameDisplayPattern == DtmNameDisplayPattern.Tag, CommonResourceService2, this);
		}

        /// <summary>
        /// ChannelNode.AllowRename combines this with the base rule, so channels are renamable only
        /// in the Tag display pattern.
        /// </summary>
        public bool IsDtmRenamingEnabled() {
            return dtmNameDisplayPattern == DtmNameDisplayPattern.Tag;
        }

        /// <summary>
        /// Callers treat a null result as no choice; AddChild then keeps its first candidate, while
        /// Copy and Move skip the operation for that item.
        /// </summary>
        protected virtual IFdtChannelProxy OnFdtChannelProxySelectionRequired(FdtChannelProxySelectionRequiredEventArgs arg) {
            FdtChannelProxySelection selectionDialog = new FdtChannelProxySelection();
            return selectionDialog.ShowFdtChannelProxySelection(arg.UsableFdtChannelProxies, null);
        }

		private void AttachFdtContainerEvents() {
            fdtContainer.TopologyChanged += new EventHandler<TopologyChangedEventArgs>(this.fdtContainer_TopologyChanged);
			fdtContainer.DtmStateChangedEx += new EventHandler<DTMStateChangedExEventArgs>(this.fdtContainer_DtmStateChangedEx);			
			fdtContainer.ProjectNodeNameChanged += new EventHandler<ProjectNodeNameChangedEventsArgs>(this.fdtContainer_ProjectNodeNameChanged);
		}

		/// <summary>
		/// Refreshing the parent rather than the node itself also updates its siblings; when the
		/// event carries no node, the parent stays null and UpdateTree falls back to the root
		/// whenever no node is found.
		/// </summary>
		private void fdtContainer_TopologyChanged(object sender, TopologyChangedEventArgs e) {
			IProjectNode parent = null;
			if(e.ProjectNode != null) {
				parent = e.ProjectNode.Parent;
			}
			this.UpdateTree(true, parent);
		}


		/// <summary>Handles a DtmStateChangedEx Event.</summary>
		/// <param name="sender">the sender of the event.</param>
		/// <param name="e">holds event data.</param>
		/// <remarks>Performs an update of the Node associated to the sender. If there not exists any
		/// node associated to the sender, performs nothing.</remarks>
		protected virtual void fdtContainer_DtmStateChangedEx(object sender, DTMStateChangedExEventArgs e) {
			// The node raises a property-changed notification; ChannelNode's colour and font
			// overrides read the parent DtmState.
			BaseNode eventNode = base.GetNodeObject(e.ProjectNode);
			if (eventNode != null) {
				eventNode.RaisePropertyChangedEvent();
			}
		}
			
		/// <summary>Handles a FDT Container ProjectNodeNameChanged Event.</summary>
		/// <param name="sender">the sender of the event.</param>
		/// <param name="e">holds event data.</param>
		/// <remarks>Performs an Update of the Node associated to the sender. If there is no node 
		/// associated to the sender, the metod does nothing.</remarks>
		private void fdtContainer_ProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e) {
			BaseNode eventNode = base.GetNodeObject(e.ProjectNode);
			 if (eventNode != null) {
                eventNode.DisplayNameChanged();
			}
		}

		/// <summary>
		/// Returns the clone whenever child is not null, including the case where no usable channel
		/// was found and nothing was added.
		/// </summary>
		public IDtmProxy AddChild(IDtmProxy child, IProjectNode parent) {
            if (child == null) {
                return null;
            }
			// To have different instance of the same proxy for the same device, proxy is cloned before being pasted
            child = child.Clone() as IDtmProxy;

			// Project is parent : an insert is performed and updates configuration
			if (parent.Parent == null) {
				// A node without a parent is taken to be the project; the cast throws if it is not
				// an IProject.
				this.SyritiaFdtContainer.AddChild((IProject)parent, child);
			}

			else if (parent is IFdtChannelProxy) {
				this.SyritiaFdtContainer.AddChild((IFdtChannelProxy)parent, child);
			}

			// The dtmproxy parent may be attached to several element of the project thus several 
			// available channels : we select one unique candidate
			else {
				// The cast requires the parent to be a DtmProxy at this point; the device lists
				// the channels able to take the child.
				IList<IFdtChannelProxy> fdtChannelProxies = ((IDtmProxy)parent).GetListOfFdtChannelProxyUsableForAddOperation(child);
				if (fdtChannelProxies != null && fdtChannelProxies.Count > 0) {
					IFdtChannelProxy fdtChannelProxy;
					if (fdtChannelProxies.Count == 1) {
						fdtChannelProxy = fdtChannelProxies[0];
					}
					else {
						fdtChannelProxy = fdtChannelProxies[0]; // first candidate is the default selection, so that a candidate is selected even if the dialog box is canceled
                        IFdtChannelProxy selectedFdtChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(fdtChannelProxies));
                        if (selectedFdtChannelProxy != null) {
                            fdtChannelProxy = selectedFdtChannelProxy;
                        }
					}
                    if (fdtChannelProxy != null) {
                        this.SyritiaFdtContainer.AddChild(fdtChannelProxy, child);
                    }
				}
			}
			return child;
		}


		/// <summary>
		/// Passes the index just past the sibling, e.g. a sibling at index 2 gives position 3; a
		/// missing parent or a sibling not found in its parent's children gives -1.
		/// </summary>
		public IDtmProxy AddSiblingAfter(IDtmProxy newsibling, IProjectNode sibling) {
			if (newsibling == null) {
				return null;
			}
			// To have different instance of the same proxy for the same device, proxy is cloned before being pasted
			newsibling = newsibling.Clone() as IDtmProxy;

			int index = -1;
            if (sibling.Parent != null) {
                index = sibling.Parent.Children.IndexOf(sibling);
                if (index != -1) {
                    index++;
                }
            }
			return this.AddSiblingAt(newsibling, sibling, index);
		} 

		/// <summary>
		/// The new node takes the sibling's own index, e.g. 2 for a sibling at index 2; no parent
		/// or not found gives -1.
		/// </summary>
		public IDtmProxy AddSiblingBefore(IDtmProxy newsibling, IProjectNode sibling) {
			if (newsibling == null) {
				return null;
			}
			// To have different instance of the same proxy for the same device, proxy is cloned before being pasted
			newsibling = newsibling.Clone() as IDtmProxy;
            
			int index = -1;
			if (sibling.Parent != null) {
				index = sibling.Parent.Children.IndexOf(sibling);
            }
			return this.AddSiblingAt(newsibling, sibling, index);
		}

		/// <summary>
		/// The sibling's parent decides the call: a project or a channel receives the node at the
		/// position; for any other parent nothing is inserted, yet the clone is still returned.
		/// </summary>
		private IDtmProxy AddSiblingAt(IDtmProxy newsibling, IProjectNode sibling, int position) {
			// Project is parent : an insert is performed and updates configuration
			if (sibling.Parent is IProject) {
				this.SyritiaFdtContainer.AddChild((IProject)sibling.Parent, newsibling, position);
			} 
			else {
				IFdtChannelProxy fdtChannelProxy = sibling.Parent as IFdtChannelProxy;
				if (fdtChannelProxy != null) {
					this.SyritiaFdtContainer.AddChild(fdtChannelProxy, newsibling, position);
				}
            }
			return newsibling;
		}

		/// <summary>Manage the double clic : in fact it detects if we clicked on a channel proxy
		/// or a DtmProxy and according to the test the method calls the comissioning UI.</summary>
		protected void HandleDoubleClick(BaseNode clickedNode) {
			// Only nodes whose Tag is a DtmProxy react; channel and project nodes ignore the
			// double click.
			IProjectNode projectNode = clickedNode.Tag;
			if (projectNode != null && projectNode.GetNodeType() == NodeType.DtmProxy) {
				IDtmProxy dtmProxy = clickedNode.Tag as IDtmProxy;
				if (dtmProxy != null) {
					dtmProxy.InvokeDefaultStandardFunction();
				}
			}
		}

		/// <summary>
		/// Clearing the flag refreshes the parent of selectedNode at once, or the root fallback
		/// when selectedNode is null; Move calls it twice to refresh both the old and the new
		/// parent.
		/// </summary>
		public void SuspendUpdateTree(bool updateSuspended, IProjectNode selectedNode) {
			this.updateSuspended = updateSuspended;
			if (!updateSuspended) {
				this.UpdateTree(true, selectedNode != null ? selectedNode.Parent : null);
			}
		}

		protected void UpdateTree(bool showChannels, IProjectNode projectNode) {
			if (this.updateSuspended) {
				return;
			}
			// Nothing happens until a project is loaded and the root node exists; otherwise the
			// node of projectNode is refreshed, or the whole root when no node matches.
			if (this.SyritiaFdtContainer.Project != null && this.RootNode != null) { 
				// 2279 update query when structure modifications are applied to the Project View tree
				BaseNode node = GetNodeObject(projectNode);
				if(node != null) {
					node.RefreshNode();
				}
				else {
					this.RootNode.RefreshNode();
				}
			}
		}

		/// <summary> Constructor method.
		/// </summary>
		public FDTStructureProvider() {
		}

		/// <summary>
		/// Only acts when the focused framework window hosts a SolutionView; otherwise the
		/// selection is left unchanged.
		/// </summary>
		public void SetSelectedObject(Object selectedObject) {
			IUIFramework2 uiFramework = SyritiaFdtContainer.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
			if (uiFramework != null) {
				SolutionView solutionView = uiFramework.FocusedFrameworkWindow.Control as SolutionView;
				if (solutionView != null) {
					solutionView.StructureViewControl.SelectedObject = selectedObject;
				}
			}  
		}

		// Awaited method according to Copy GenericNode specifications Drag and Drop. The Copy is a add without removing.
		public override bool CanCopy(IDataObject dataObject, BaseNode target, InsertMode mode) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }
			// In Child mode the target node itself receives the drop; in Before or After mode its
			// parent does, and a target without a parent rejects the drop.
			IProjectNode targetProjectNode = null;

			if (mode == InsertMode.Child) {
				targetProjectNode = target.ProjectNode;
			}
			else if (target.ProjectNode.Parent != null) {
				targetProjectNode = target.ProjectNode.Parent;
			}

			if (targetProjectNode == null) {
				return false;
			}
			// Every dropped item must be a DtmProxy, differ from the target and pass CanAdd; one
			// failing item rejects the whole drop, and an empty drop is accepted.
			foreach (IProjectNode projectNode in this.GetDroppedData(dataObject)) {
				IDtmProxy dtmProxy = projectNode as IDtmProxy;
				if (dtmProxy == null) {
					return false;
				}
				String statusMessage = string.Empty;

				if (targetProjectNode != dtmProxy && targetProjectNode.CanAdd(dtmProxy, ref statusMessage)) {
					continue;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same target resolution as CanCopy, but items already in the project ask their current
		/// parent whether the move is allowed.
		/// </summary>
		public override bool CanMove(IDataObject dataObject, BaseNode target, InsertMode mode) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }
			IProjectNode targetProjectNode = null;

			if (mode == InsertMode.Child) {
				targetProjectNode = target.ProjectNode;
			}
			else if (target.ProjectNode.Parent != null) {
				targetProjectNode = target.ProjectNode.Parent;
			}

			if (targetProjectNode == null) {
				return false;
			}
			foreach (IProjectNode projectNode in this.GetDroppedData(dataObject)) {
				IDtmProxy dtmProxy = projectNode as IDtmProxy;
				if (dtmProxy == null) {
					return false;
				}
				String statusMessage = string.Empty;
				// Catalog objects are not in the project yet, so moving one is checked as an add,
				// matching the add path in Move.
				if (dtmProxy.IsCatalogObject) { 
					if (targetProjectNode != dtmProxy && targetProjectNode.CanAdd(dtmProxy, ref statusMessage)) { 
						continue; 
					} 
					return false;
				}
				// A non-catalog proxy without a parent cannot be moved.
				if (targetProjectNode != dtmProxy && dtmProxy.Parent != null && dtmProxy.Parent.CanMove(dtmProxy, targetProjectNode, ref statusMessage)) {
					continue;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns on the first dropped item that reaches a container call, so later items of a
		/// multi-item drop are not copied.
		/// </summary>
		public override bool Copy(IDataObject dataObject, BaseNode target, InsertMode mode) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }
			IProjectNode targetProjectNode = target.ProjectNode;
			if (targetProjectNode == null) {
				return false;
			}
			foreach (IProjectNode projectNode in this.GetDroppedData(dataObject)) {
				IDtmProxy dtmProxy = projectNode as IDtmProxy;
				if (dtmProxy == null) {
					return false;
				}

				// Before uses the target's index, After the next one, e.g. a target at index 1
				// gives 1 or 2; Child keeps -1 and the target itself becomes the parent.
				int index = -1;
				switch (mode) {
					case (InsertMode.Before):
						index = targetProjectNode.Parent.Children.IndexOf(targetProjectNode);
						targetProjectNode = targetProjectNode.Parent;
						break;
					case (InsertMode.After):
						index = targetProjectNode.Parent.Children.IndexOf(targetProjectNode) + 1;
						targetProjectNode = targetProjectNode.Parent;
						break;
					case (InsertMode.Child):
						break;
				}
				// A parentless target is the project, which receives the copy directly.
				if (targetProjectNode.Parent == null) {
					return this.SyritiaFdtContainer.CopyChild((IProject)targetProjectNode, dtmProxy, index);
				}

				IFdtChannelProxy fdtChannelProxy = targetProjectNode as IFdtChannelProxy;
				if (fdtChannelProxy != null) {
					return this.SyritiaFdtContainer.CopyChild(fdtChannelProxy, dtmProxy, index);
				}

                // The target must be a DtmProxy here; unlike AddChild there is no default channel,
                // so a dismissed choice copies nothing for this item.
                IList<IFdtChannelProxy> fdtChannelProxies = ((IDtmProxy)targetProjectNode).GetListOfFdtChannelProxyUsableForAddOperation(dtmProxy);
                if (fdtChannelProxies != null && fdtChannelProxies.Count > 0) {
					IFdtChannelProxy chosenFdtChannelProxy;
                    if (fdtChannelProxies.Count == 1) {
                        chosenFdtChannelProxy = fdtChannelProxies[0];
                    }
					else {
						chosenFdtChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(fdtChannelProxies));
                    }
                    if (chosenFdtChannelProxy != null) {
						return this.SyritiaFdtContainer.CopyChild(chosenFdtChannelProxy, dtmProxy, index);
                    }
                }
			}
			return false;
		}

		/// <summary>
		/// Also hooks rename validation on the view's tree the first time a root is built for a
		/// given tree control; objects of any other type get no node.
		/// </summary>
		protected override BaseNode CreateNodeObject(object obj) {

            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
			string displayName = CommonResourceService2.GetString("StructureProvider.Project.DisplayName", CultureInfo.CurrentUICulture); 

			IProject project = obj as IProject;
			if (project != null) {
				this.RootNode = new RootNode(displayName, project, this);

				// Assumes the view control is a UserControl whose first child is the tree.
				Control currentTree = ((UserControl)Control).Controls[0];
				if (initializedTreeControl != currentTree) {
					initializedTreeControl = currentTree;

					// The tree may be a WinForms TreeView or a Syncfusion TreeViewAdv; each gets
					// its own label-edit handlers.
					TreeView tree = currentTree as TreeView;
					if (tree != null) {
						tree.AfterLabelEdit += new NodeLabelEditEventHandler(tree_AfterLabelEdit);
					}

					TreeViewAdv treeAdv = currentTree as TreeViewAdv;
					if (treeAdv != null) {
						treeAdv.NodeEditorValidating += new TreeNodeAdvCancelableEditEventHandler(treeAdv_NodeEditorValidating);
						treeAdv.NodeEditorValidated += new TreeNodeAdvEditEventHandler(treeAdv_NodeEditorValidated);
					}
				}

				return this.RootNode;
			}

			IDtmProxy dtm = obj as IDtmProxy;
			if (dtm != null) {
				return new DtmNode(dtm, this);
			}

			IFdtChannelProxy channel = obj as IFdtChannelProxy;
			if (channel != null) {
				return new ChannelNode(channel, this);
			}
			return null;
		}

		/// <summary>
		/// In WinForms a null Label means the edit ended without a change.
		/// </summary>
		private void tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            if (e.Label == null) {
                return;
            }
			if (e.Node.Tag is BaseNode) {
				string newName = e.Label.Trim();
				// A blank name after trimming is refused and the editor is reopened on the same
				// node.
				if (newName == "") {
					e.CancelEdit = true;
					e.Node.BeginEdit();
					return;
				}
				// The uniqueness check is skipped when the trimmed name equals the current text,
				// so confirming an unchanged name never warns.
				if (fdtMediator != null && fdtMediator.UseUniqueNames && newName != e.Node.Text && ! fdtContainer.Project.IsUnique(newName)) {
					ICommonResourceService2 serv = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
                    MessageBox.Show(serv.GetString("NotUniqueMessageText"), serv.GetString("NotUniqueMessageCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);              
					e.CancelEdit = true;
					e.Node.BeginEdit();
					return;
				}
				SetDisplayName((BaseNode)e.Node.Tag, newName);

				// After the rename, the project is asked to enforce unique names across all nodes.
				if (fdtMediator != null && fdtMediator.UseUniqueNames) {
					fdtContainer.Project.EnforceUniqueNames();
				}
			}
		}

		/// <summary>
		/// The TreeViewAdv counterpart of the duplicate check; it closes the editor instead of
		/// reopening it and has no blank-name test.
		/// </summary>
		private void treeAdv_NodeEditorValidating(object sender, TreeNodeAdvCancelableEditEventArgs e) {
			if (e.Node.Tag is BaseNode) {
				string newName = e.Label.Trim();
                if (fdtMediator != null && fdtMediator.UseUniqueNames && newName != e.Node.Text && !fdtContainer.Project.IsUnique(newName)) {
					ICommonResourceService2 serv = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
					MessageBox.Show(serv.GetString("NotUniqueMessageText"), serv.GetString("NotUniqueMessageCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					e.ContinueEditing = false;
				}
			}
		}

		/// <summary>
		/// Runs after a TreeViewAdv edit was accepted and applies the same project-wide name
		/// enforcement as the WinForms path.
		/// </summary>
		private void treeAdv_NodeEditorValidated(object sender, TreeNodeAdvEditEventArgs e) {
			if (e.Node.Tag is BaseNode && fdtMediator != null && fdtMediator.UseUniqueNames) {
				fdtContainer.Project.EnforceUniqueNames();
			}
		}
		/// <summary>
		/// Catalog objects are added as clones rather than moved; project items are moved with tree
		/// updates suspended so the tree is refreshed once afterwards.
		/// </summary>
		public override bool Move(IDataObject dataObject, BaseNode target, InsertMode mode) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }
			IProjectNode targetProjectNode = target.ProjectNode;
			if (targetProjectNode == null) {
				return false;
			}
			foreach (IProjectNode projectNode in this.GetDroppedData(dataObject)) {
				IDtmProxy dtmProxy = projectNode as IDtmProxy;
				if (dtmProxy == null) {
					return false;
				}
				// The first catalog item ends the loop with true, whatever the add did.
				if (dtmProxy.IsCatalogObject) {
					switch(mode) {
						case (InsertMode.Before):
							this.SuspendUpdateTree(true, null);
							dtmProxy = AddSiblingBefore(dtmProxy, targetProjectNode);
							this.SuspendUpdateTree(false, dtmProxy);
							break;
						case (InsertMode.After):
							this.SuspendUpdateTree(true, null);
							dtmProxy = AddSiblingAfter(dtmProxy, targetProjectNode);
							this.SuspendUpdateTree(false, dtmProxy);
							break;
						case (InsertMode.Child):
							this.SuspendUpdateTree(true, null);
							dtmProxy = AddChild(dtmProxy, targetProjectNode);
							this.SuspendUpdateTree(false, dtmProxy);
							break;						
					}
					return true;
				}

				// Index rules match Copy: Before gives the target's index, After the next, Child
				// leaves -1.
				int index = -1;
				switch (mode) {
					case (InsertMode.Before):
						index = targetProjectNode.Parent.Children.IndexOf(targetProjectNode);
						targetProjectNode = targetProjectNode.Parent;
						break;
					case (InsertMode.After):
						index = targetProjectNode.Parent.Children.IndexOf(targetProjectNode) + 1;
						targetProjectNode = targetProjectNode.Parent;
						break;
					case (InsertMode.Child):
						break;
				}

				// Moving on project means a "insert below" action: either a corresponding Add or Move operation is performed
				if (targetProjectNode.Parent == null) {
					this.SuspendUpdateTree(true, null);
					// The old parent is captured before MoveChild changes it, so its subtree can
					// still be refreshed afterwards.
					IProjectNode parentOfMovedElement = dtmProxy.Parent;
					bool result =  this.SyritiaFdtContainer.MoveChild((IProject)targetProjectNode, dtmProxy, index);
					this.SuspendUpdateTree(false, parentOfMovedElement);
					// The flag is already false after the previous call, so this second call only
					// refreshes the target side.
					this.SuspendUpdateTree(false, targetProjectNode);
					return result;
				}	

				IFdtChannelProxy fdtChannelProxy = targetProjectNode as IFdtChannelProxy;
				if (fdtChannelProxy != null) {
					this.SuspendUpdateTree(true, null);
					IProjectNode parentOfMovedElement = dtmProxy.Parent;
					bool result = this.SyritiaFdtContainer.MoveChild(fdtChannelProxy, dtmProxy, index);
					this.SuspendUpdateTree(false, parentOfMovedElement);
					this.SuspendUpdateTree(false, targetProjectNode);
					return result;
				}

				// The target must be a DtmProxy; when more than one channel fits, the user
				// chooses, and no choice leaves the item unmoved.
				IList<IFdtChannelProxy> fdtChannelProxies = ((IDtmProxy)targetProjectNode).GetListOfFdtChannelProxyUsableForAddOperation(dtmProxy);
				if (fdtChannelProxies != null && fdtChannelProxies.Count > 0) {
					IFdtChannelProxy chosenFdtChannelProxy;
					if (fdtChannelProxies.Count == 1) {
						chosenFdtChannelProxy = fdtChannelProxies[0];
					}
					else {
						chosenFdtChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(fdtChannelProxies));
					}
					if (chosenFdtChannelProxy != null) {
						this.SuspendUpdateTree(true, null);
						IProjectNode parentOfMovedElement = dtmProxy.Parent;
						bool result = this.SyritiaFdtContainer.MoveChild(chosenFdtChannelProxy, dtmProxy, index);
						this.SuspendUpdateTree(false, parentOfMovedElement);
						this.SuspendUpdateTree(false, targetProjectNode);
						return result;
                    }
                }
			}
			return false;
		}

		/// <summary>
		/// A null node is ignored.
		/// </summary>
		public override void OnDoubleClick(BaseNode nodeObj) {
			BaseNode clickedNode = nodeObj;
			if(clickedNode != null) {
				this.HandleDoubleClick(clickedNode);
			}
		}

		/// <summary>
		/// The menu is rebuilt for each request; selections that are not project nodes return null.
		/// </summary>
		public override ISyritiaContextMenu2 OnShowContextMenu(ISelectedObject selectedObject, ISyritiaContextMenu2 contextMenu) {

            if (selectedObject == null) {
                throw new ArgumentNullException("selectedObject");
            }
            if (contextMenu == null) {
                throw new ArgumentNullException("contextMenu");
            }
			IProjectNode projectNode = selectedObject.SelectedObject as IProjectNode;
			if (projectNode != null) {
				// Items are removed from the last index down, so removing one does not shift the
				// indices still to be visited.
				for(int i = contextMenu.Items.Count-1; i>=0; i--) {
					contextMenu.Items.Remove(contextMenu.Items[i]);
				}
				// The manager fills the emptied menu for the selected node, using the
				// authorization service.
				this.contextMenuManager.CreateContextMenu(contextMenu, projectNode, this.AuthorizationService);


				return contextMenu;
			}
			return null;
		}
	}
}
