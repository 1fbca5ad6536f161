using Northwoods.GoXam.Model;

namespace BelneVel.KrcOnline.CellDefinitionEditor.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows.Input;
    using JetBrains.Annotations;
	using BelneVel.AFApplicationCore;
	using BelneVel.Atoms;
	using BelneVel.AtomsServicesInterfaces;
	using BelneVel.AtomsServices.Interfaces;
	using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
	using BelneVel.Contracts.Discovery;
	using BelneVel.Contracts.DeviceInfoService;
	using BelneVel.CoreUtil.ExceptionHandling;
	using BelneVel.CoreUtil.Logging;
	using BelneVel.KrcOnline.CellDefinitionEditor.Configuration;
	using BelneVel.KrcOnline.CellDefinitionEditor.View;
	using BelneVel.KrcOnline.CellsTree.ViewModel;
	using BelneVel.KrcOnline.Deployment;
	using BelneVel.KrcOnline.OnlineSelection;
	using BelneVel.Online;
	using Syritia.UIFramework;

	/// <summary>
	/// Graph model of the online cell definition page.
	/// </summary>
	public class OnlineCellDefinitionViewModel : GraphModel<NodeViewModel, string>, IDisposable
	{
		#region fields

		/// <summary>
		/// This is the same collection as NodesSource, so every Add, Remove or Clear on it changes
		/// the diagram directly.
		/// </summary>
		private readonly ObservableCollection<NodeViewModel> allNodes;
		private IOnlineCellTree cellTree;

		#endregion fields

		#region constants

		internal const string CellsContextName = "CellsContext";

		#endregion constants


		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OnlineCellDefinitionViewModel"/> class.
		/// </summary>
		/// <param name="atomsServices"> The atom services </param>
		/// <param name="commandProvider"> The command provider </param>
		/// <param name="onlineDevices">The online devices</param>
		/// <param name="uiFramework2"> The ui framework2 </param>
		/// <param name="userRequest"> The user request </param>
		/// <param name="onlineSelection"> The online selection </param>
		public OnlineCellDefinitionViewModel(IAtomsServices atomsServices,
			ICommandProvider commandProvider,
			[NotNull] IOnlineDevices onlineDevices,
			IUIFramework2 uiFramework2,
			IUserRequest userRequest,
			IOnlineSelection onlineSelection)
		{
			if (onlineDevices == null)
			{
				throw new ArgumentNullException("onlineDevices");
			}
			this.OnlineDevices = onlineDevices;
			// Dispose must detach this handler, or the device watcher keeps this instance alive
			// and keeps calling OnDevicesChanged.
			this.OnlineDevices.AllDeviceWatcher.DevicesChangedEvent += this.OnDevicesChanged;
			this.OnlineSelection = onlineSelection;
			this.AtomsServices = atomsServices;
			this.CommandProvider = commandProvider;
			this.UIFramework = uiFramework2;
			this.UserRequest = userRequest;
			this.allNodes = new ObservableCollection<NodeViewModel>();
			this.NodesSource = this.allNodes;
			// The context must hold an IOnlineCellTree; any other value makes the cast throw and
			// the constructor fail.
			this.cellTree = (IOnlineCellTree)this.UIFramework.GetContext( "BelneVel.OnlineCellTree" ).Value;
			this.cellTree.CheckedItemsChanged += OnCellTreeCheckedItemsChanged;
			// This must come last: it reads the checked cells from cellTree and fills allNodes, so
			// both need to be set.
			this.InitializeItems();
		}

		/// <summary>
		/// Event if the page has to be refreshed.
		/// </summary>
		public event EventHandler RefreshRequested;

		#endregion constructors


		#region properties

		/// <summary>
		/// Gets the <see cref="AtomsServices"/> property
		/// </summary>
		public IAtomsServices AtomsServices { get; private set; }

		/// <summary>
		/// Gets the <see cref="Cell"/> property
		/// </summary>
		public ICell Cell
		{
			get { return this.AtomsServices.TheCell; }
		}

		/// <summary>
		/// Gets the <see cref="CommandProvider"/> property
		/// </summary>
		public ICommandProvider CommandProvider { get; private set; }

		/// <summary>
		/// Gets or sets the online cells.
		/// </summary>
		/// <value>The online cells.</value>
		public CellDescriptionCollection OnlineCells { get; set; }

		/// <summary>
		/// Gets the devices.
		/// </summary>
		/// <value>
		/// The devices.
		/// </value>
		public IOnlineDevices OnlineDevices { get; private set; }

		/// <summary>
		/// Gets the <see cref="OnlineSelection"/> property
		/// </summary> 
		public IOnlineSelection OnlineSelection { get; private set; }

		/// <summary>
		/// Gets or sets the uI framework.
		/// </summary>
		/// <value>
		/// The uI framework.
		/// </value>
		public IUIFramework2 UIFramework { get; set; }

		/// <summary>
		/// Gets the <see cref="UserRequest"/> property
		/// </summary>
		public IUserRequest UserRequest { get; private set; }

		#endregion properties


		#region methods

		/// <summary>
		/// Adds the device to cell.
		/// </summary>
		/// <param name="cellNodeViewModel">The cell node view model.</param>
		public void AddDeviceToCell(CellNodeViewModel cellNodeViewModel)
		{
			// Without a selection service or a selected device, nothing happens.
			if (this.OnlineSelection == null)
			{
				return;
			}
			FullDeviceInfo deviceInfo = this.OnlineSelection.GetSelectedDeviceInfo();

			if (deviceInfo == null)
			{
				return;
			}
			// The cell refreshes only if the device service accepted the change; on failure
			// SetDeviceInfo has already marked the controller unavailable.
			if( this.SetDeviceInfo( deviceInfo, cellNodeViewModel.CellDescription ) )
			{
				cellNodeViewModel.Refresh();
			}
		}

		/// <summary>
		/// Deletes the node and the children, if node is cell.
		/// </summary>
		/// <param name="cells"> The cells </param>
		/// <param name="nodes"> The nodes </param>
		public void DeleteSelection( IEnumerable<CellNodeViewModel> cells,
									 List<ControllerNodeViewModel> nodes )
		{
			// One confirmation covers all cells and controllers; a suppressed dialog returns true
			// without asking.
			if( !this.UserRequest.ShouldSelectionBeDeleted() )
			{
				return;
			}

			foreach( var cell in cells )
			{
				// ToList takes a snapshot, because the loop removes from allNodes, which the query
				// enumerates lazily.
				foreach( var controller in FindControllersForCell( cell ).ToList() )
				{
					// Removing a controller gives it a new cell of its own rather than leaving it
					// without a cell.
					this.RemoveOnlineDevice( controller );
					this.allNodes.Remove( controller );
				}
				this.allNodes.Remove( cell );
			}

			foreach( var node in nodes )
			{
				this.RemoveOnlineDevice(node);
				this.RemoveNode(node);
			}
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// This detaches both handlers attached in the constructor.
			this.OnlineDevices.AllDeviceWatcher.DevicesChangedEvent -=
				this.OnDevicesChanged;
			this.cellTree.CheckedItemsChanged -= OnCellTreeCheckedItemsChanged;
			this.cellTree = null;
		}

		/// <summary>
		/// Moves the controller to cell.
		/// </summary>
		/// <param name="oldDeviceInfo">The old device info.</param>
		/// <param name="destination">The destination cell.</param>
		public void MoveControllerToCell( FullDeviceInfo oldDeviceInfo,
			CellNodeViewModel destination )
		{
			// The confirmation lists only this one controller's display name.
			if( !this.UserRequest.ShouldControllersBeMovedToCell(
				destination.CellDescription.Name, new List<string>() { oldDeviceInfo.GetDisplayName() } ) )
			{
				return;
			}
			if( this.SetDeviceInfo( oldDeviceInfo, destination.CellDescription ) )
			{
				destination.Refresh();
			}
		}

		/// <summary>
		/// Raises the refresh.
		/// </summary>
		public void RaiseRefresh()
		{
			if( this.RefreshRequested != null )
			{
				this.RefreshRequested( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Renames the cell.
		/// </summary>
		/// <param name="cellToRename"> The cell to rename </param> 
		public void RenameCell( CellNodeViewModel cellToRename )
		{
			var inputdialogViewModel =
				new InputDialogViewModel(
					Properties.Resources.RenameCellTitle,
					Properties.Resources.RenameCellQuestion,
					null );
			// The dialog opens prefilled with the current name.
			inputdialogViewModel.Input = cellToRename.CellDescription.Name;
			var inputDialog = new InputDialog( inputdialogViewModel );
			var dialogResult = TheApplication.ShowWpfDialog(inputDialog);

			// The result is bool?, so closing the window (null) and cancelling (false) both leave
			// the cell unchanged.
			if (dialogResult == true)
			{
				// Collect the controllers before renaming: FindControllersForCell matches by cell
				// name and would find none afterwards.
				var controllers = FindControllersForCell(cellToRename).ToList();
				cellToRename.CellDescription.Name = inputdialogViewModel.Input;
				foreach (var controller in controllers)
				{
					// Each device is assigned the renamed description so that its stored cell name
					// follows. A failure affects only that device, and the node text is still
					// changed.
					this.SetDeviceInfo(controller.DeviceInfo, cellToRename.CellDescription);
				}
				cellToRename.Text = inputdialogViewModel.Input;
			}
		}

		#endregion methods

		#region methods

		/// <summary>
		/// Adds the nodes.
		/// </summary>
		/// <param name="nodes"> The nodes. </param>
		/// <param name="cellViewModel"> The cell view model </param>
		/// <returns>
		/// True if parent was found.
		/// </returns>
		internal bool AddNodes( IEnumerable<ControllerNodeViewModel> nodes,
								CellNodeViewModel cellViewModel)
		{
			CellDescription cell;
		    // A null cell view model means a new cell is created. In that case nodes must not be
		    // empty, because First() throws on an empty sequence.
		    if (cellViewModel == null)
		    {
		        // Input is prefilled from the first controller; for example, display name "R1"
		        // gives "Cell R1".
		        InputDialogViewModel inputdialogViewModel =
		            new InputDialogViewModel(
		                Properties.Resources.CreateNewCellTitle,
		                Properties.Resources.CreateNewCellQuestion,
		                (from n in nodes select n.Text).ToList())
		        {
		            Input = "Cell " + nodes.First().DeviceInfo.GetDisplayName()
		        };

                InputDialog inputDialog = new InputDialog(inputdialogViewModel);
                bool? dialogResult = TheApplication.ShowWpfDialog(inputDialog);

                if (!dialogResult.HasValue || !dialogResult.Value)
		        {
		            return false;
		        }
                // A new cell gets a fresh GUID as id and an empty description.
                cell = new CellDescription(
                    Guid.NewGuid().ToString(),
                    inputdialogViewModel.Input,
                    string.Empty);
            }
		    else
		    {
                cell = cellViewModel.CellDescription;
		        // The confirmation lists the texts of all controllers being moved.
		        if (!this.UserRequest.ShouldControllersBeMovedToCell(cell.Name, (from n in nodes select n.Text).ToList()))
		        {
		            return false;
		        }
		    }

            // The results are ignored: a failing controller is marked unavailable, but the cell is
            // still checked and true is returned.
            foreach (var controller in nodes)
            {
                this.SetDeviceInfo(controller.DeviceInfo, cell);
            }

            // Check cell after update
            this.cellTree.CheckItem(cell.Id);
		    return true;
		}

		/// <summary>
		/// Deletes the cell and all devices.
		/// </summary>
		/// <param name="cellNode"> The cell node. </param> 
		internal void DeleteCell( [NotNull] CellNodeViewModel cellNode )
		{
			if (cellNode == null)
			{
				throw new ArgumentNullException("cellNode");
			}

			if( !this.UserRequest.ShouldCellBeDeleted( cellNode.Text ) )
			{
				return;
			}

			// This is a snapshot for the same reason as in DeleteSelection: the loop removes from
			// allNodes.
			var controllers = this.FindControllersForCell( cellNode ).ToList();

			foreach( var controller in controllers )
			{
				this.RemoveOnlineDevice( controller );
				this.allNodes.Remove( controller );
			}
			this.allNodes.Remove( cellNode );
		}

		/// <summary>
		/// Removes the controller node.
		/// </summary>
		/// <param name="controllerNodeViewModel"> The controller node view model. </param> 
		internal void RemoveControllerNode( [NotNull] ControllerNodeViewModel controllerNodeViewModel)
		{
			if (controllerNodeViewModel == null)
			{
				throw new ArgumentNullException("controllerNodeViewModel");
			}
			var deviceInfo=controllerNodeViewModel.DeviceInfo;
			// The question names the device and the cell it currently belongs to.
			if (!this.UserRequest.RemoveControllerFromCell(deviceInfo.Name, deviceInfo.CellName))
			{
				return;
			}
			this.RemoveOnlineDevice(controllerNodeViewModel);
			this.RemoveNode(controllerNodeViewModel);
		}

		/// <summary>
		/// Updates nodes with changed device info.
		/// </summary>
		/// <param name="deviceInfo"> The device info </param>
		internal void UpdateWithChangedDeviceInfo( FullDeviceInfo deviceInfo )
		{
			// Cells and controllers share allNodes and are both found by Key; the lookup gives
			// null when the first node with that key is of the other type.
			var originalCellNode = this.FindNodeById<CellNodeViewModel>(deviceInfo.CellId);
            var originalControllerNode = this.FindNodeById<ControllerNodeViewModel>(deviceInfo.Id);
		    var isCellAlreadyOnNodes = originalCellNode != null;
		    var isControllerAlreadyOnNodes = originalControllerNode != null;

            // If node is already on nodes, it changed its cell or
            // if node was added to other cell online, then update nodes
            // But if node changed his name also, delete and create node.
            if ( isCellAlreadyOnNodes && isControllerAlreadyOnNodes)
            {
                // && binds tighter than ||, so this reads: the controller is in another subgraph,
                // or it is in the same one but its cell name changed. Either way the node is
                // replaced, not updated.
                if (originalControllerNode.SubGraphKey != originalCellNode.CellId ||
                    originalControllerNode.SubGraphKey == originalCellNode.CellId &&
                    originalControllerNode.DeviceInfo.CellName != deviceInfo.CellName)
                {
                    this.allNodes.Remove(originalControllerNode);
                    var newControllerNode = new ControllerNodeViewModel(deviceInfo, this);
                    this.allNodes.Add(newControllerNode);
                    originalCellNode.Refresh();
                }
            }

			// if node was deleted online, then update nodes
            if (isControllerAlreadyOnNodes && !isCellAlreadyOnNodes)
			{
                this.allNodes.Remove(originalControllerNode);
				return;
			}

			// if node was added online, then update nodes
            if (isCellAlreadyOnNodes && !isControllerAlreadyOnNodes)
			{
				var newControllerNode = new ControllerNodeViewModel( deviceInfo, this );
                this.allNodes.Add(newControllerNode);
				originalCellNode.Refresh();
			}
		}

		/// <summary>
		/// Adds the cell node.
		/// </summary>
		/// <param name="selectedCell"> The selected cell </param> 
		private void AddCellNode( ICellTreeItem selectedCell )
		{
			// Checking a cell that is already shown adds nothing.
			var cellNode = this.FindNodeByItem< CellNodeViewModel >( selectedCell );
			if (cellNode != null)
			{
				// cell already exist
				return;
			}

			var cellDescription = new CellDescription(
					selectedCell.Id, selectedCell.Name, selectedCell.Description );

			cellNode = new CellNodeViewModel(
					this, cellDescription );
			this.allNodes.Add( cellNode );

			// add children to node
			foreach( var childItem in selectedCell.GetChildren() )
			{
				// Every child must be a FullDeviceInfoViewModel; any other child type makes the
				// cast throw.
				ControllerNodeViewModel viewModel = new ControllerNodeViewModel(
												( (FullDeviceInfoViewModel)childItem ).DeviceInfo,
												this, cellNode.Key );
				this.allNodes.Add( viewModel );
			}
		}

		/// <summary>
		/// Finds the controllers for cell.
		/// </summary>
		/// <param name="cell"> The cell. </param>
		/// <returns>
		/// IEnumerable with ControllerNodeViewModel.
		/// </returns>
		private IEnumerable< ControllerNodeViewModel > FindControllersForCell( CellNodeViewModel cell )
		{
			// Controllers are matched by cell name, case-sensitively, not by cell id, so two cells
			// with the same name share controllers. The query is lazy and is re-evaluated on each
			// enumeration.
			return
				from c in this.allNodes.OfType<ControllerNodeViewModel>()
				where c.DeviceInfo != null && 
					  c.DeviceInfo.CellName != null &&
					  c.DeviceInfo.CellName.Equals( cell.CellDescription.Name )
				select c;
		}

		/// <summary>
		/// Finds the node by id.
		/// </summary>
		/// <param name="id"> The id. </param>
		/// <returns>
		/// The node or null.
		/// </returns>
		private T FindNodeById<T>( string id ) where T : NodeViewModel
		{
			// Returns the first node with this key, or null if there is none or it is of another
			// type.
			return this.allNodes.FirstOrDefault( n => n.Key.Equals( id ) ) as T;
		}

		/// <summary>
		/// Finds the node by item.
		/// </summary>
		/// <param name="treeItem"> The tree item. </param>
		/// <returns>
		/// The node.
		/// </returns>
		private T FindNodeByItem<T>( IOnlineTreeItem treeItem ) where T : NodeViewModel
		{
			return this.allNodes.FirstOrDefault( n => n.Key.Equals( treeItem.Id ) ) as T;
		}

		/// <summary>
		/// Adds the nodes of all checked cells.
		/// </summary>
		private void InitializeItems()
		{
            foreach (ICellTreeItem cellTreeItem in this.cellTree.GetCheckedItems<ICellTreeItem>())
            {
                this.AddCellNode(cellTreeItem);
            }
		}

		private void OnCellTreeCheckedItemsChanged( Object sender, CheckedChangedEventArgs e )
		{
			// ClearAll empties the whole graph, controllers included.
			if( e.ChangedType == CheckedChangedType.ClearAll )
			{
				this.allNodes.Clear();
				return;
			}
			// Checked items that are not cells are ignored.
			if (!( e.Item is ICellTreeItem cellTreeItem ))
			{
				return;
			}

			// Any change other than Unchecked and ClearAll is treated as checking the cell.
			if (e.ChangedType == CheckedChangedType.Unchecked)
			{
				this.RemoveCellNode(cellTreeItem);
			}
			else
			{
				this.AddCellNode(cellTreeItem);
			}
		}
		
		private void OnDevicesChanged( object sender, DevicesChangedEventArgs e )
		{
			// Device events may come from another thread, while allNodes is bound to the diagram.
			// BeginInvoke queues the call, so the raising thread does not wait.
			if( TheApplication.SynchronizeInvoke.InvokeRequired )
			{
				TheApplication.SynchronizeInvoke.BeginInvoke( new Action<object,DevicesChangedEventArgs>( this.OnDevicesChanged ), new object[] { sender, e } );
			}
			else
			{
				// Every exception here is swallowed, so change types that reach the default branch
				// end up ignored.
				try 
				{
					var deviceInfo=e.Device;
					switch (e.ChangeType)
					{
						case RepositoryChangeType.Removed:
							// Only the controller node is removed; its cell node stays.
							var node = this.FindNodeById<ControllerNodeViewModel>(deviceInfo.Id);
							if(node != null)
            			        this.allNodes.Remove(node);
							break;
                        case RepositoryChangeType.Modified:
						case RepositoryChangeType.StateOnlineChanged:
						    UpdateWithChangedDeviceInfo(deviceInfo);
						    break;
						default:
							throw new ArgumentOutOfRangeException();
					}
				}
				catch (Exception)
				{}
			}
		}

		/// <summary>
		/// Removes the cell node.
		/// </summary>
		/// <param name="selectedCell"> The selected cell </param>  
		private void RemoveCellNode( IOnlineTreeItem selectedCell )
		{
			// Matched by CellId here, while AddCellNode checks by Key.
			var cell =
				this.allNodes.OfType< CellNodeViewModel >().
				      FirstOrDefault( c => c.CellId.Equals( selectedCell.Id ) );
			
			if( cell == null )
            {
				// cell not exist
				return;
			}

            this.allNodes.Remove(cell);

			// remove children to node
			foreach( var controller in selectedCell.GetChildren().
									OfType< IControllerTreeItem >() )
            {
				var viewModel = this.FindNodeByItem<ControllerNodeViewModel>( controller );
				if( viewModel != null )
                {
					this.allNodes.Remove( viewModel );
				}
			}
		}

		/// <summary>
		/// Removes the online device from online created cell description.
		/// </summary>
		/// <param name="device"> The device. </param>
		private void RemoveOnlineDevice( ControllerNodeViewModel device )
		{
			if (this.OnlineDevices != null)
			{
				// For example, host name "krc1" gives a new cell "Cell_krc1" with a fresh GUID
				// that holds only this device.
				string name = "Cell_" + device.DeviceInfo.HostName;
				var newCellDescription = new CellDescription(Guid.NewGuid().ToString(), name, string.Empty);
				this.SetDeviceInfo(device.DeviceInfo, newCellDescription);
			}
		}

		private bool SetDeviceInfo( DeviceInfo deviceInfo, CellDescription cellDescription )
		{
			// This returns true only if the service call did not throw. Exceptions are logged and
			// not rethrown.
			var returnValue = false;
			try
			{
				// The wait cursor is reset in finally, so it is cleared on failure as well.
				Mouse.OverrideCursor = Cursors.Wait;
				this.OnlineDevices.SetDeviceInfo(deviceInfo, cellDescription);
				returnValue = true;
			}
			catch ( Exception exception )
			{
				// On failure the controller is marked unavailable. Only a LocalizableException
				// also sets a translated tooltip.
				var node = this.FindNodeById<ControllerNodeViewModel>( deviceInfo.Id );
				if (node != null)
				{
					node.Unavailable = true;
				}
				LocalizableException localizableException = exception as LocalizableException;
				if (localizableException != null)
				{
					DebugLogger.WriteError(localizableException);
                    var localizedError = ErrorMessages.GetTranslatedErrorMessage(localizableException);
					if (node != null)
					{
						node.UnavailableToolTip = localizedError;
					}
				}
				else
				{
					DebugLogger.WriteError(exception);
				}
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
			return returnValue;
		}

		#endregion methods
	}
}
