/*
 * Provides one global command that opens a diagnosis editor window. The command is valid only
 * while the active workspace's SystemName is "WorkspaceAdministration". Open builds a
 * LogViewCellViewModel, whose Controllers list is the source, and a DiagnosisViewModel. It copies
 * those controllers into SourceControllers, keeps them in step through CollectionChanged, picks a
 * default selection and opens the window. A second Open only activates the existing window.
 * Closing the window or framework termination disconnects and disposes the editor model and clears
 * the editor fields, so the next Open builds everything anew. The Extensions class walks an FDT
 * container project tree to find the node holding a PROFINET station name, or the nearest
 * communication DTM above a node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.UIFramework;
using BelneVel.Common.ResourceAccess;
using BelneVel.Diagnostics.EtherCatDiagnosis;

using ComponentsGlobalSyritiaCommand = Syritia.Components.GlobalSyritiaCommand;
using BelneVel.Diagnostics.LogViewer;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Diagnostics
{
    public class EtherCatDiagnosisComponent : SyritiaComponent
    {
        /// <summary>
        /// Built on first access to Commands and reused after that.
        /// </summary>
        private IList<GlobalSyritiaCommand> commands;
        private DiagnosisViewModel diagnosisViewModel;
        private DiagnosisView editorControl;
        private LogViewCellViewModel editorModel;
        private IEditorFrame2 editorWindow;
        private IWorkspaceManagement workspaceManagement;

        public override IEnumerable Commands
        {
            // One command whose execution calls Open and whose enabled state comes from
            // GetOpenCommandState.
            get { return commands ?? (commands = new List<GlobalSyritiaCommand> { new ComponentsGlobalSyritiaCommand("BelneVel.Diagnostics.EtherCatDiagnosisComponent.Command", Open, GetOpenCommandState) }); }
        }

        public IIndexedResourceAccessor Resources
        {
            // Every read creates a new accessor over CommonResourceService.
            get { return CreateResourceAccessor(); }
        }

        private IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                if( workspaceManagement == null )
                {
                    // Cached after the first successful lookup; a missing service throws
                    // ServiceNotFoundException from GetService, and this getter passes it on.
                    workspaceManagement = GetService<IWorkspaceManagement>();
                }

                return workspaceManagement;
            }
        }

        protected IIndexedResourceAccessor CreateResourceAccessor()
        {
            return new CommonResourceAccessor( CommonResourceService );
        }

        private CommandStates GetOpenCommandState()
        {
            // Invalid whenever no workspace is active; otherwise the system name decides.
            if( WorkspaceManagement?.ActiveWorkspace == null ) return CommandStates.Invalid;
            if( WorkspaceManagement.ActiveWorkspace.SystemName != "WorkspaceAdministration" ) return CommandStates.Invalid;

            return CommandStates.Valid;
        }

        private T GetService<T>() where T : class
        {
            if(!typeof( T ).IsInterface)
            {
                throw new ArgumentException( string.Format( CultureInfo.InvariantCulture, "{0} is not an interface.", typeof( T ) ) );
            }

            // A direct cast, so a service of the wrong type throws InvalidCastException, while
            // null is reported as ServiceNotFoundException.
            var service = (T)ComponentFramework.GetService( typeof( T ) );
            if(service == null)
            {
                throw new ServiceNotFoundException( string.Format( CultureInfo.InvariantCulture, "Service {0} not found.", typeof( T ) ) );
            }

            return service;
        }

        private void InitializeControllers()
        {
            // editorModel is null again after the window closes, so a late call does nothing.
            if( editorModel?.Controllers == null || diagnosisViewModel?.SourceControllers == null)
                return;
            
            // The first pass appends controllers missing from SourceControllers. The second pass
            // removes the extras, collected into a separate list because removing while
            // enumerating SourceControllers would break the enumeration. Example: editor [A,B,C]
            // and source [A,D] give [A,D,B,C] after the first pass and [A,B,C] after the second.
            foreach( var sourceController in editorModel.Controllers)
            {
                if( !diagnosisViewModel.SourceControllers.Contains( sourceController ) )
                {
                    diagnosisViewModel.SourceControllers.Add( sourceController );
                }
            }

            var controllersToRemove = new List<IControllerViewModel>();
            foreach( var targetController in diagnosisViewModel.SourceControllers )
            {
                // LINQ Contains with the default equality comparer for IControllerViewModel.
                if( !editorModel.Controllers.Contains<IControllerViewModel>( targetController ) )
                {
                    controllersToRemove.Add( targetController );
                }
            }
            
            foreach( var controller in controllersToRemove )
            {
                diagnosisViewModel.SourceControllers.Remove( controller );
            }
        }

        private void OnControllersCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            // The selection is captured before the sync so it can be checked against the updated
            // set; if it was removed, a new default is chosen.
            var currentController = diagnosisViewModel.SelectedController;

            InitializeControllers();

            if( !diagnosisViewModel.SourceControllers.Contains( currentController ) ) 
            {
                SetDefaultController();
            }
        }

        private void OnEditorClosed( object sender, EventArgs e )
        {
            if( editorModel != null )
            {
                // Disconnect is skipped when the model is no longer connected, but the model is
                // always disposed.
                if( editorModel.IsConnected )
                {
                    editorModel.Disconnect();
                }
                editorModel.Dispose();
            }
            // Clearing these fields makes the next Open build a new model and window instead of
            // activating a closed one. Both Closed and Terminating call this method, and a second
            // call finds editorModel null and only clears the fields again.
            editorModel = null;
            editorControl = null;

            editorWindow = null;
        }

        /// <summary>
        /// Opens the diagnosis editor window
        /// </summary>
        private void Open()
        {
            // if diagnosis window is already open, set focus to existing window.
            if( editorWindow != null )
            {
                // The window already exists, so it is brought forward and no second window or
                // model is created.
                editorWindow.Activate();
                return;
            }

            // Unlike GetService<T>, this lookup yields null when the UI framework is missing, and
            // Open then silently does nothing.
            var uiFramework = GetService(typeof( IUIFramework2 )) as IUIFramework2;
            if( uiFramework == null ) return;

            editorModel = new LogViewCellViewModel
            {
                Site = Site
            };
            // The model is initialized and connected before its Controllers list is copied.
            editorModel.Initialize();
            editorModel.Connect();

            diagnosisViewModel = new DiagnosisViewModel( Site );

            // initialize view controller models based on context value.
            InitializeControllers();
            
            editorModel.Controllers.CollectionChanged += OnControllersCollectionChanged;

            editorControl = new DiagnosisView() {  DataContext = diagnosisViewModel };
            // Runs after the view gets its DataContext and before the window opens, so the window
            // shows the first controller selected if there is one.
            SetDefaultController();

            editorWindow = uiFramework.OpenEditorWindow("EtherCatDiagnosisComponent", editorControl);
            editorWindow.Caption = this.Resources.Strings["BelneVel.Diagnostics.EtherCatDiagnosisComponent.Caption"];
            editorWindow.IconName = "Device.Topology.Icon";
            // EndInit is called only after Caption and IconName are set.
            editorWindow.EndInit();

            // Both the framework terminating and the user closing the window go through the same
            // cleanup.
            ComponentFramework.Terminating += OnEditorClosed;
            editorWindow.Closed += OnEditorClosed;
        }

        /// <summary>
        /// Chooses the first source controller when nothing is selected, or when the selection is
        /// no longer among the sources. If the sources are empty, a stale selection is kept.
        /// </summary>
        private void SetDefaultController() 
        {
            if (diagnosisViewModel == null)
                return;

            if( diagnosisViewModel.SelectedController == null ) 
            {
                if (0 < diagnosisViewModel.SourceControllers.Count)
                {
                    diagnosisViewModel.SelectedController = diagnosisViewModel.SourceControllers.First();
                }

                return;
            }
            
            if( !diagnosisViewModel.SourceControllers.Contains(diagnosisViewModel.SelectedController) &&
                0 < diagnosisViewModel.SourceControllers.Count ) 
            {
                diagnosisViewModel.SelectedController = diagnosisViewModel.SourceControllers.First();                
            }
        }
    }

    static class Extensions
    {
        /// <summary>
        /// Searches only under the project's top-level children and returns null when there is no
        /// project.
        /// </summary>
        public static IProjectNode GetDtmProxyByDisplayName(this ISyritiaFdtContainer fdtContainer, string displayName)
        {
            if (fdtContainer.Project != null)
            {
                return GetChildWithName( fdtContainer.Project.Children, displayName );
            }
            
            return null;
        }
        
        /// <summary>
        /// This function returns the first communication DTM of the selected node in the FDT Containers project.
        /// </summary>
        /// <param name="selectedNode">The selected project node in the FDT Containers project.</param>
        /// <returns>The communication DTM, null if there is non communication DTM in the project.</returns>
        public static IDtmProxy GetComDtmOfProjectNode(this IProjectNode selectedNode)
        {
            IDtmProxy result = null;
            // Only a DTM or a channel node starts the search; a channel starts from its parent.
            // The walk climbs until it finds a DTM of type Communication. When a parent is not a
            // DTM, such as a channel, it jumps to the grandparent. It returns null once the chain
            // runs out.
            if(selectedNode is IDtmProxy || selectedNode is IFdtChannelProxy)
            {
                if(selectedNode is IDtmProxy)
                {
                    result = selectedNode as IDtmProxy;
                }
                else
                {
                    result = selectedNode.Parent as IDtmProxy;
                }
                
                if(result != null)
                {
                    while(result != null && result.DtmType != DtmType.Communication)
                    {
                        IDtmProxy tempDtmProjectNode = result.Parent as IDtmProxy;
                        if (tempDtmProjectNode == null && result.Parent != null)
                        {
                            tempDtmProjectNode = result.Parent.Parent as IDtmProxy;
                        }
                        result = tempDtmProjectNode;
                    }
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Returns the node in the given list whose subtree holds the match, not the matching leaf
        /// itself. With project [X] and X containing leaf L with station name "plc1", a search for
        /// "plc1" from the top returns X. Only leaf nodes are compared; a node with children is
        /// matched only through its descendants.
        /// </summary>
        private static IProjectNode GetChildWithName( IEnumerable<IProjectNode> children, string displayName )
        {
            if( children == null )
            {
                return null;
            }

            foreach( var child in children )
            {
                if( child.HasChildren() )
                {
                    var fdtChannelProxy = child as IFdtChannelProxy;

                    if( fdtChannelProxy != null && fdtChannelProxy.Children.Count > 0 )
                    {
                        // The channel's children are copied into a list so they can be passed to
                        // the recursive call as IEnumerable<IProjectNode>.
                        var childs = new List<IProjectNode>();

                        foreach( var child1 in fdtChannelProxy.Children )
                        {
                            childs.Add( child1 );
                        }

                        var returnValue = GetChildWithName( childs, displayName );

                        if( returnValue != null )
                        {
                            return child;
                        }
                    }

                    var dtmProxy = child as IDtmProxy;

                    if (dtmProxy != null )
                    {
                        var childs = new List<IProjectNode>();

                        foreach( var child1 in dtmProxy.Children )
                        {
                            childs.Add( child1 );
                        }

                        var returnValue = GetChildWithName( childs, displayName );

                        if (returnValue != null)
                        {
                            return child;
                        }
                    }
                }
                else
                {
                    var systemTag = child.SystemTag;
                    
                    // A leaf's DTM parameters are read through its SystemTag. The station name is
                    // compared ignoring case under the invariant culture, and busses without a
                    // PROFINET device list or network are skipped.
                    var dtmParameters = child.SyritiaFdtContainer.GetParameters( systemTag );
                    
                    var dtmDevice = dtmParameters.DtmDevice;
                    if( dtmDevice != null )
                    {
                        var busInformations = dtmDevice.BusInformations;

                        if( busInformations != null )
                        {
                            foreach( var busInformation in busInformations )
                            {
                                if( busInformation.UserDefinedBusses == null )
                                {
                                    continue;
                                }

                                foreach( var userDefinedBus in busInformation.UserDefinedBusses )
                                {
                                    if( userDefinedBus.ProfinetDeviceList != null &&
                                        userDefinedBus.ProfinetDeviceList.Network != null &&
                                        string.Equals( userDefinedBus.ProfinetDeviceList.Network.NameOfStation, displayName, StringComparison.InvariantCultureIgnoreCase ) )
                                    {
                                        return child;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }
    }
}
