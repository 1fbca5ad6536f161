/*
 * Code-behind for a WPF view that hosts a GoXam diagram of the cell configuration and connects it
 * to a CellConfigurationViewModel and to the application's UI framework. The constructor sets up
 * the diagram's event handlers, part manager and custom tools. The view model becomes the diagram
 * model only later, when the diagram template is first applied. Selection flows both ways: diagram
 * selections are pushed to the framework as SelectionObject instances, and framework selection
 * changes are mapped back to a diagram node. Drops of three data formats become view model
 * additions, and link creation either happens directly or goes through a popup of options.
 * OnUnloaded removes the selection-related handlers, and Dispose releases the view model and the
 * context menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CellConfiguration.ViewModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Interfaces;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Tool;
using CommandManager = Syritia.UIFramework.ISyritiaCommandManager;

namespace BelneVel.CellConfiguration.View
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;



    /// <summary>
    /// Interaction logic for CellConfigurationView.xaml
    /// </summary>
    public partial class CellConfigurationView : IDisposable
    {


        /// <summary>
        /// Used to select TheCell when the user right-clicks empty diagram space. It is also handed
        /// to the custom dragging tool.
        /// </summary>
        private readonly IAtomsServices atomsServices;
        /// <summary>
        /// Taken from CellConfigurationConstants.Logger rather than injected. It is used for log
        /// brackets and passed to the cell layout.
        /// </summary>
        private readonly IOutputWindow logger;

        /// <summary>
        /// Set to null by Dispose, so any handler that runs on this view after disposal would hit a
        /// NullReferenceException on this field.
        /// </summary>
        private CellConfigurationViewModel viewModel;
        private CellConfigurationContextMenu cellContextMenu;
        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Makes a second Dispose call a no-op, so the view model and context menu are disposed at
        /// most once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Drag data format under which a drop must carry a single FullDeviceInfo object to be
        /// treated as a device drop by GetDropDataDeviceInfo.
        /// </summary>
        public const string DeviceInfoDescriptorName = "BelneVel.DeviceInfo";

        /// <summary>
        /// Name of the UI framework context that receives the domain object of a double-clicked
        /// node.
        /// </summary>
        private const string DoubleClickedObjectContextName = "BelneVel.DoubleClickedObject";



        /// <summary>
        /// The constructor wires the diagram but does not assign its model. The model is attached
        /// in OnDiagramTemplateApplied, once the diagram template exists.
        /// </summary>
        public CellConfigurationView(CellConfigurationViewModel model, IUIFramework2 uiFramework2, IAtomsServices atomsServices, CommandManager commandManager, ISyritiaContextMenuManager2 contextMenuManager)
        {
            viewModel = model;
            uiFramework = uiFramework2;
            // Unsubscribed again in OnUnloaded.
            uiFramework.SelectedObjectChanged += this.OnSelectedObjectChanged;
            this.atomsServices = atomsServices;

            logger = CellConfigurationConstants.Logger;

            // InitializeComponent creates the named XAML elements (diagram, linkingPopup), so
            // every use of them must come after this call.
            InitializeComponent();

            this.Unloaded += OnUnloaded;

            DataContext = viewModel;

            cellContextMenu = new CellConfigurationContextMenu(this, diagram, viewModel, commandManager, contextMenuManager);

            //Eventhandler definition
            diagram.ContextMenuOpening += OnContextMenuOpening;
            // Only SelectionChanged and SelectionDeleting are detached again in OnUnloaded; the
            // other diagram handlers below stay attached.
            diagram.SelectionChanged += OnSelectionChanged;
            diagram.SelectionDeleting += OnSelectionDeleting; 
            diagram.Drop += OnDiagramDrop;
            this.diagram.MouseDoubleClick += this.OnMouseDoubleClicked;
            this.diagram.PreviewMouseRightButtonDown += this.OnPreviewMouseRightButtonDown;
            this.diagram.PreviewMouseWheel += this.OnDiagramMouseWheel;

            diagram.PartManager = new CellComponentsPartManager(this);
            // Several handlers cast diagram.DraggingTool to CustomDraggingTool to hit-test the
            // last mouse point, so replacing this tool with another type makes those casts throw
            // InvalidCastException.
            diagram.DraggingTool = new CustomDraggingTool(atomsServices, this, viewModel);
            diagram.LinkingTool = new CustomLinkingTool(this, viewModel);

            // Starts with Uniform stretch, so the whole diagram is scaled to fit the available
            // area.
            FitToScreen = true;


            // One-shot subscription: the handler removes itself on its first call.
            diagram.TemplateApplied += this.OnDiagramTemplateApplied;

        }

        /// <summary>
        /// Maps a bool onto the diagram's stretch policy. Setting true chooses Uniform, and setting
        /// false chooses Unstretched. Reading returns true for any policy other than Unstretched.
        /// </summary>
        public bool FitToScreen
        {
            get
            {
                return diagram.Stretch != StretchPolicy.Unstretched;
            }
            set
            {
                diagram.Stretch = value ? StretchPolicy.Uniform : StretchPolicy.Unstretched;
            }
        }


        /// <summary>
        /// Disposes the owned view model and context menu, then drops references to them. This does
        /// not detach the event handlers attached in the constructor.
        /// </summary>
        public void Dispose()
        {
            if (disposed) return;

            viewModel.Dispose();
            viewModel = null;

            if (cellContextMenu != null)
            {
                cellContextMenu.Dispose();
            }
            cellContextMenu = null;
            disposed = true;
        }

        /// <summary>
        /// Creates the link(s) between node from and node to.
        /// If there are multiple possible options the user is asked to select one.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public void ExecuteLinking(ICollection<LinkingOption> options, NodeViewModel from, NodeViewModel to)
        {
            // A null or empty option collection creates nothing and opens no popup.
            if (options == null || options.Count == 0)
            {
                return;
            }

            // Exactly one option is applied immediately, unless it sets ForceUserSelection. For
            // example, a single option with ForceUserSelection true still goes through the popup.
            // Two or more options always use the popup.
            if (options.Count == 1 && !options.First().ForceUserSelection)
            {
                viewModel.CreateLink(options.First(), from, to);
                // Re-layouts the diagram after the direct link creation. The popup path in
                // OnLinkingMenuItemClick creates the link without this call.
                diagram.LayoutManager.LayoutDiagram();
            }
            else
            {
                ShowOptionsPopup(options, from, to);
            }
        }

        /// <summary>
        /// Copies each node's current on-screen location into its view model's UserLocation before
        /// switching the view model to the user layout, so the view model receives the positions
        /// currently shown. Diagram nodes whose data is not a NodeViewModel are skipped.
        /// </summary>
        public void ActivateUserLayout()
        {
            using (logger.CreateBracket("ActivateUserLayout"))
            {
                foreach (Node node in diagram.Nodes)
                {
                    var nodeViewModel = node.Data as NodeViewModel;
                    if (nodeViewModel != null)
                    {
                        nodeViewModel.UserLocation = node.Location;
                    }   
                }

                viewModel.ActivateUserLayout();
            }
        }

        /// <summary>
        /// Runs once, when the diagram template is first applied. It attaches the model and
        /// CellLayout, performs a full initial layout, then restores normal animation.
        /// </summary>
        private void OnDiagramTemplateApplied(object sender, DiagramEventArgs e)
        {
            // Unsubscribing first keeps a later template re-application from re-assigning the
            // model and layout.
            diagram.TemplateApplied -= this.OnDiagramTemplateApplied;

            // Use no animation in the beginning
            diagram.Panel.ZoomTime = 0;
            // Zoom and layout animation are set to zero so the first layout and fit appear at once
            // instead of animating from an empty diagram.
            diagram.LayoutManager.Animated = false;
            diagram.LayoutManager.AnimationTime = 0;

            diagram.Model = viewModel;
            diagram.Layout = new BelneVel.CellConfiguration.View.Layouts.CellLayout(viewModel,logger);
            // InvalidateAll forces every part to be laid out for the first display.
            diagram.LayoutManager.LayoutDiagram(LayoutInitial.InvalidateAll, true);

            // Enable animation after OLC Diagram is initialized
            diagram.Panel.ZoomTime = 500;
            // From here on, zoom changes and layouts animate over 500 ms.
            diagram.LayoutManager.Animated = true;
            diagram.LayoutManager.AnimationTime = 500;
        }

        /// <summary>
        /// Remove all temporary links and items from the options popup.
        /// </summary>
        private void ClearOptionsPopup()
        {
            // Removes the highlight links added by ShowOptionsPopup and detaches each menu item's
            // click handler before clearing the items. It also detaches the Closed handler, so the
            // next ShowOptionsPopup subscribes exactly once.
            viewModel.TemporaryLinks.Clear();
            foreach (MenuItem item in this.linkingPopup.Items)
            {
                item.Click -= OnLinkingMenuItemClick;
            }
            this.linkingPopup.Items.Clear();
            this.linkingPopup.Closed -= OnLinkingPopupClosed;
        }

        /// <summary>
        /// Handles a drop carrying a FullDeviceInfo. If the drop point lies on a node whose domain
        /// object is an IDeviceController, that controller is passed as the target. Otherwise null
        /// is passed. Without device info, nothing is added.
        /// </summary>
        private void ExecuteDropForDeviceInfos(DragEventArgs e)
        {
            IEnumerable<FullDeviceInfo> deviceInfos = GetDropDataDeviceInfo(e.Data);
            IDeviceController controller = null;

            if (deviceInfos == null)
            {
                return;
            }

            Point modelPoint = diagram.LastMousePointInModel;
            // LastMousePointInModel is the drop position in diagram model coordinates, not screen
            // coordinates.
            NodeViewModel nodeViewModel = ((CustomDraggingTool)diagram.DraggingTool).FindNodeViewModel(modelPoint);
            if (nodeViewModel != null)
            {
                controller = nodeViewModel.DomainObject as IDeviceController;
            }
            viewModel.AddOnlineDeviceController(deviceInfos, controller);
        }

        /// <summary>
        /// Adds a single kinematic machine reference, targeted at the domain object of the node
        /// under the drop point (null over empty space). A null reference adds nothing.
        /// </summary>
        private void ExecuteDropForKinematicMachines(IKinematicMachineReference kinematicMachineReference)
        {
            if (kinematicMachineReference == null)
            {
                return;
            }

            IDomainObject domainObject = GetTargetDomainObject();

            this.viewModel.AddObjects(kinematicMachineReference, domainObject);
        }


        /// <summary>
        /// Same as the reference overload, but for a sequence of object descriptors. A null
        /// sequence, which GetDropDataObjectDescriptor returns on any failure, adds nothing.
        /// </summary>
        private void ExecuteDropForKinematicMachines(IEnumerable<ObjectDescriptor> dropDataObjectDescriptor)
        {
            if (dropDataObjectDescriptor == null)
            {
                return;
            }

            IDomainObject domainObject = GetTargetDomainObject();

            this.viewModel.AddObjects(dropDataObjectDescriptor, domainObject);
        }

        /// <summary>
        /// Hit-tests the last mouse point in model coordinates. It returns the domain object of the
        /// node found there, or null when no node lies under the pointer.
        /// </summary>
        private IDomainObject GetTargetDomainObject()
        {
            Point modelPoint = diagram.LastMousePointInModel;
            var nodeViewModel = ((CustomDraggingTool)diagram.DraggingTool).FindNodeViewModel(modelPoint);
            IDomainObject domainObject = nodeViewModel != null ? nodeViewModel.DomainObject : null;
            return domainObject;
        }

        /// <summary>
        /// Linear search over all diagram nodes, matching on object.Equals between the node's
        /// domain object and the selected object. It returns the first match, or null when none
        /// matches; SetSelectedObject assigns that null to SelectedNode.
        /// </summary>
        private Node FindNode(ISelectedObject selectedObject)
        {
            foreach (Node node in diagram.Nodes)
            {
                NodeViewModel nodeViewModel = node.Data as NodeViewModel;
                if (nodeViewModel != null && object.Equals(nodeViewModel.DomainObject, selectedObject.SelectedObject))
                {
                    return node;
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "- does not apply to List<ObjectDescriptor>")]
        private IEnumerable<FullDeviceInfo> GetDropDataDeviceInfo(IDataObject data)
        {
            // Returns null when the format is absent or its payload is not a FullDeviceInfo.
            // Otherwise it returns a list holding exactly that one device info.
            List<FullDeviceInfo> deviceInfos = null;
            if (data.GetDataPresent(DeviceInfoDescriptorName))
            {
                object objInfo = data.GetData(DeviceInfoDescriptorName);
                if (objInfo is FullDeviceInfo)
                {
                    deviceInfos = new List<FullDeviceInfo>
                    {
                        (FullDeviceInfo)objInfo
                    };
                }
            }

            return deviceInfos;
        }

        [SuppressMessage("microsoft.performance", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "obviously no usual Drag and Drop")]
        private IKinematicMachineReference GetDropDataKinematicReference(IDataObject dataObject)
        {
            // Must match the format string tested in OnDiagramDrop.
            const string format = "BelneVel.KinematicMachineReference";

            try
            {
                return dataObject.GetData(format) as IKinematicMachineReference;
            }
            // Some systems handle instances of DataObject which are not native (i.e. .net framwork) differently than the .net System.Windows.Forms.DataObject.
            // Therefore, trigger special treatment for the .net framwork DataObject here
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException || ex is System.Runtime.Serialization.SerializationException || ex is System.ArgumentException)
            {
                // Fallback for data objects whose GetData fails with one of the listed exceptions.
                // It reads the private _innerData field of System.Windows.DataObject, then that
                // object's OleDataObject property. If the result is a Windows Forms DataObject,
                // the reference is read from it. A missing field, property or value at any step
                // returns null.
                const string innerDataField = "_innerData";
                var innerDataFieldInfo = typeof(System.Windows.DataObject).
                    GetField(innerDataField, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                object innerData = innerDataFieldInfo == null ? null : innerDataFieldInfo.GetValue(dataObject);
                if (innerData == null)
                {
                    return null;
                }

                const string oleDataProperty = "OleDataObject";
                var oleDataPropertyInfo = innerData.
                    GetType().GetProperty(oleDataProperty);
                object oleDataObject = oleDataPropertyInfo == null ? null : oleDataPropertyInfo.GetValue(innerData, null);
                if (oleDataObject == null)
                {
                    return null;
                }

                var building = oleDataObject as System.Windows.Forms.DataObject;
                return building == null ? null : building.GetData(format) as IKinematicMachineReference;
            }
        }

        /// <summary>
        /// Accepts payloads stored either as ObjectDescriptor[] or as object[]. Any other payload,
        /// an absent format, or any exception yields null. Only a null data object throws.
        /// </summary>
        private IEnumerable<ObjectDescriptor> GetDropDataObjectDescriptor(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            try
            {
                if (dataObject.GetDataPresent(ObjectDescriptor.DataFormatName))
                {
                    object data = dataObject.GetData(ObjectDescriptor.DataFormatName);

                    ObjectDescriptor[] objectDescriptors = data as ObjectDescriptor[];
                    if (objectDescriptors != null)
                    {
                        return objectDescriptors;
                    }

                    object[] objects = data as object[];
                    if (objects != null)
                    {
                        // Copies the elements into an ObjectDescriptor array. For example,
                        // object[] { d1, d2 } becomes ObjectDescriptor[2]. If any element is not
                        // an ObjectDescriptor, ToArray throws InvalidCastException, which the
                        // catch below turns into null.
                        return new ArrayList(objects).ToArray(typeof(ObjectDescriptor)) as ObjectDescriptor[];
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Collects the node view models among the selected parts. Selected links and parts with
        /// other data are skipped, so the result can be empty.
        /// </summary>
        private IList<NodeViewModel> GetSelectedNodes()
        {
            List<NodeViewModel> nodes = new List<NodeViewModel>(diagram.SelectedParts.Count);

            foreach (Part part in diagram.SelectedParts)
            {
                NodeViewModel node = part.Data as NodeViewModel;
                if (node != null)
                {
                    nodes.Add(node);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Counterpart of GetSelectedNodes for links. It keeps only parts whose data is a
        /// WireViewModel.
        /// </summary>
        private IList<WireViewModel> GetSelectedWires()
        {
            List<WireViewModel> nodes = new List<WireViewModel>(diagram.SelectedParts.Count);

            foreach (Part part in diagram.SelectedParts)
            {
                WireViewModel node = part.Data as WireViewModel;
                if (node != null)
                {
                    nodes.Add(node);
                }
            }

            return nodes;
        }



        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // block the default contextmenu, we want to show our own on right button
            e.Handled = true;
        }

        /// <summary>
        /// Formats are tested in priority order. Object descriptors win over a kinematic machine
        /// reference, and device infos are considered only when neither is present and the dragging
        /// tool allows dropping onto parts. For example, a drop carrying both of the first two
        /// formats is handled as descriptors.
        /// </summary>
        private void OnDiagramDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(ObjectDescriptor.DataFormatName))
            {
                this.ExecuteDropForKinematicMachines(this.GetDropDataObjectDescriptor(e.Data));
            }
            else if (e.Data.GetDataPresent("BelneVel.KinematicMachineReference"))
            {
                this.ExecuteDropForKinematicMachines(GetDropDataKinematicReference(e.Data));
            }
            else if (diagram.DraggingTool.DropOntoEnabled)
            {
                ExecuteDropForDeviceInfos(e);
            }
        }

        /// <summary>
        /// Creates the link between the two nodes with the option description that is saved in the clicked item tag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLinkingMenuItemClick(object sender, RoutedEventArgs e)
        {
            // Tag layout is { option, from, to }, as built in ShowOptionsPopup. Changing that
            // order breaks these casts.
            object[] arguments = (object[])((MenuItem)sender).Tag;
            // The popup is not cleared here. Temporary links and items are removed when the popup
            // closes, through OnLinkingPopupClosed.
            viewModel.CreateLink((LinkingOption)arguments[0], (NodeViewModel)arguments[1], (NodeViewModel)arguments[2]);
        }

        private void OnLinkingPopupClosed(object sender, RoutedEventArgs e)
        {
            ClearOptionsPopup();
        }

        /// <summary>
        /// Double-clicks on empty space, on parts whose data is not a NodeViewModel, or on nodes
        /// representing an IRoboTeam are ignored.
        /// </summary>
        private void OnMouseDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            Point modelPoint = diagram.LastMousePointInModel;
            Node node = ((CustomDraggingTool)diagram.DraggingTool).FindPart(modelPoint) as Node;
            if (node == null)
            {
                return;
            }
            NodeViewModel model = node.Data as NodeViewModel;
            if (model == null || model.DomainObject is IRoboTeam)
            {
                return;
            }

            IContext doubleClickedObjectContext = uiFramework.GetContext(DoubleClickedObjectContextName);
            // Resetting to null before assigning means the value changes even when the same object
            // is double-clicked twice in a row.
            doubleClickedObjectContext.Value = null;
            doubleClickedObjectContext.Value = model.DomainObject;
        }


        /// <summary>
        /// Adjusts the selection to the right-clicked part before showing the custom context menu.
        /// An unselected node becomes the selected node, while a node that is already selected
        /// keeps the current multi-selection. A link becomes the selected link, and empty space
        /// selects the cell in the UI framework.
        /// </summary>
        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point modelPoint = diagram.LastMousePointInModel;
            Part node = ((CustomDraggingTool)diagram.DraggingTool).FindPart(modelPoint);
            if (node is Node)
            {
                if (!diagram.SelectedParts.Contains(node))
                {
                    diagram.SelectedNode = node as Node;
                }
            }
            else
            {
                if (node is Link)
                {
                    diagram.SelectedLink = node as Link;
                }
                else
                {
                    uiFramework.SelectedObject = atomsServices.TheCell;
                }
            }

            // The context menu is shown on the Owner of the framework's parent form. If there is
            // no owner, no menu is shown and the event is left unhandled.
            System.Windows.Forms.Form form = ((System.Windows.Forms.Form)uiFramework.UIParent).Owner;
            if (form != null)
            {
                // Converts the screen cursor position into client coordinates of the owner form,
                // which is where the menu is placed.
                System.Drawing.Point location = form.PointToClient(System.Windows.Forms.Cursor.Position);
                cellContextMenu.Show(form, location.X, location.Y);
                e.Handled = true;
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Sample from Telerik - no idea")]
        private void OnDiagramMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Ctrl with the mouse wheel switches the diagram to Unstretched; a plain wheel leaves
            // the stretch policy unchanged.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                FitToScreen = false;
            }
        }

        private void OnSelectedObjectChanged(object sender, EventArgs eventArgs)
        {
            // Selection changes from the framework are not applied directly but passed to
            // TheApplication.Synchronize, which runs SetSelectedObject.
            BelneVel.AFApplicationCore.TheApplication.Synchronize(new Action(SetSelectedObject));
        }

        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Sample from Telerik - no idea")]
        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A selected node takes precedence over a selected link. The chosen part's domain
            // object, or the wire's Object, is wrapped in a new SelectionObject and published to
            // the framework.
            if (diagram.SelectedNode != null)
            {
                NodeViewModel bare = (NodeViewModel)((Part)diagram.SelectedNode).Data;
                if (bare != null)
                {
                    uiFramework.SelectedObject = new SelectionObject(bare.DomainObject);
                    return;
                }
            }
            else if (diagram.SelectedLink != null)
            {
                WireViewModel bare2 = (WireViewModel)((Part)diagram.SelectedLink).Data;
                if (bare2 != null)
                {
                    uiFramework.SelectedObject = new SelectionObject(bare2.Object);
                }
            }
        }

        private void OnSelectionDeleting(object sender, DiagramEventArgs e)
        {
            // Deletion of the selected nodes and wires is delegated to the view model.
            viewModel.Delete(GetSelectedNodes(), GetSelectedWires());
            // Marking the event handled stops the diagram from removing the parts itself; removal
            // comes from the view model.
            e.Handled = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Only these three subscriptions are removed on unload; the drop, mouse and context
            // menu handlers remain attached.
            uiFramework.SelectedObjectChanged -= this.OnSelectedObjectChanged;
            diagram.SelectionChanged -= OnSelectionChanged;
            diagram.SelectionDeleting -= OnSelectionDeleting;
        }

        private void SetSelectedObject()
        {
            // Framework selections that are not ISelectedObject are ignored, and the diagram
            // selection is left as it is.
            ISelectedObject selectedObject = uiFramework.SelectedObject as ISelectedObject;
            if (selectedObject == null)
            {
                return;
            }

            diagram.SelectedNode = FindNode(selectedObject);
        }

        /// <summary>
        /// Shows a popup to select the desired connection between the from and to node from the given options.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void ShowOptionsPopup(IEnumerable<LinkingOption> options, NodeViewModel from, NodeViewModel to)
        {
            // Create a temporary connection so that the options are visually highlighted while the popup is open
            viewModel.TemporaryLinks.Add(new TemporaryLink(from, to));

            // Create a new popup item for all options
            foreach (LinkingOption option in options)
            {
                // Escape underscores. So that they are not interpreted as shortcut definitions
                string escapedCaption = string.IsNullOrEmpty(option.Caption) ? option.Caption : option.Caption.Replace("_", "__");
                // The Tag carries everything OnLinkingMenuItemClick needs to create this option's
                // link, in the order option, from, to.
                MenuItem item = new MenuItem
                {
                    Header = escapedCaption,
                    Tag = new object[] { option, from, to }
                };
                // Each handler added here is removed again in ClearOptionsPopup when the popup
                // closes.
                item.Click += OnLinkingMenuItemClick;
                this.linkingPopup.Items.Add(item);
            }

            // Catch when the popup is closed witouth selecting any option
            this.linkingPopup.Closed += OnLinkingPopupClosed;

            // Open the popup
            this.linkingPopup.IsOpen = true;
        }
    }
}
