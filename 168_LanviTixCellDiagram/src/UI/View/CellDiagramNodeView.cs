/*
 * Wraps a diagram node as a tree-view item that exposes the node's name, icons, tool tip, context
 * menu and enabled state for binding, and keeps them in step with the node. When structure
 * providers are passed in, construction builds the whole subtree at once: each provider is asked
 * for child nodes, and each child is wrapped the same way. The node's NodeChanged event drives
 * property-change notifications, tool tip rebuilds and view-model refreshes, which are sent to the
 * UI dispatcher when needed. Drag and drop asks the node, when it is a drop target, whether it
 * accepts the dragged views' nodes. Dispose unhooks the event, disposes the icon buttons and
 * recurses into the children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Caliburn.Micro;

using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Implementation.DragDrop;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.CellDiagram.UI.ViewModel;
using LanviTix.CellDiagram.UI.ViewModel.ToggleButton;
using LanviTix.Utils.LockConditions;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

using Application = System.Windows.Application;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using IDataObject = System.Windows.IDataObject;
using MenuItem = System.Windows.Controls.MenuItem;
using SystemColors = System.Windows.SystemColors;
using ToolTip = System.Windows.Controls.ToolTip;
using UserControl = System.Windows.Controls.UserControl;

namespace LanviTix.CellDiagram.UI.View
{
    public class CellDiagramNodeView : TreeNodeEx, INamed, IDisposable, ICellDiagramNodeView
    {
        /// <summary>
        /// Shared placeholder with no node, no providers, and a null application and customization.
        /// Its constructor skips the event hookup and builds no children because the provider list
        /// is empty.
        /// </summary>
        public static readonly CellDiagramNodeView Empty = new CellDiagramNodeView(
            null,
            Array.Empty<IStructureProvider>(), null, null);

        /// <summary>
        /// Loaded and cached on first use by LoadToolTipStyle, then shared by every instance.
        /// </summary>
        private static Style vcToolTipStyle;
        private readonly IApplication application;
        /// <summary>
        /// Null when the view is built through the constructors without providers; Clone checks
        /// this to pick which constructor to call.
        /// </summary>
        private readonly IList<IStructureProvider> structureProviders;
        private readonly ICustomizationService customization;
        /// <summary>
        /// Holds either a lock-condition tool tip or a plain styled one. It is replaced only
        /// through the private setter, which disposes the previous instance.
        /// </summary>
        private object lockConditionAwareToolTip;
        /// <summary>
        /// These three buttons are created lazily by their getters and are disposed in
        /// Dispose(bool) only if they were ever created.
        /// </summary>
        private IToggleButton lockIconButton;
        private IToggleButton removeIconButton;
        private IToggleButton visibleIconButton;

        public CellDiagramNodeView( INode node, IList<IStructureProvider> structureProviders, IApplication application, ICustomizationService customization ) : this(
            node, structureProviders, application, customization, null )
        {
        }

        /// <summary>
        /// Chains to the provider-less constructor first, so Node, the context menu and the tool
        /// tip exist before the children are built. The providers must be assigned before
        /// CreateChildren runs because its iterator reads them.
        /// </summary>
        public CellDiagramNodeView( INode node, IList<IStructureProvider> structureProviders, IApplication application, ICustomizationService customization, string automationId ) :
            this( node, application, customization, automationId )
        {
            this.structureProviders = structureProviders;
            // AddRange enumerates the lazy iterator right away, so every descendant view is built
            // recursively here and a deep structure is fully materialized at construction.
            this.ChildCollection.AddRange( this.CreateChildren() );
        }

        public CellDiagramNodeView( INode node, IApplication application, ICustomizationService customization ) : this( node, application, customization, null )
        {
        }

        /// <summary>
        /// Every other constructor ends up here.
        /// </summary>
        public CellDiagramNodeView( INode node, IApplication application, ICustomizationService customization, string automationId )
        {
            this.Node = node;
            this.application = application;
            this.customization = customization;
            // Falls back to the node's name, and to null when there is neither an explicit id nor
            // a node.
            this.AutomationId = automationId ?? this.Node?.Name;
            // Node must be assigned first, because the menu reads Node.Actions and the tool tip
            // reads Name, which comes from Node.
            this.CreateContextMenu();
            this.CreateToolTip();

            // Node-less views such as Empty subscribe to nothing, which matches the null check in
            // Dispose(bool).
            if( node != null )
            {
                node.NodeChanged += this.Node_NodeChanged;
            }
        }

        public IToggleButton RemoveIconButton
        {
            get
            {
                // Category nodes get a CollectButton with the matching ButtonType, and other nodes
                // get the dedicated button type. The choice is made once, so the cached button is
                // not swapped afterwards.
                if( this.removeIconButton == null )
                {
                    if( this.Node is ICategoryNode )
                    {
                        this.removeIconButton = new CollectButton( this, this.customization, this.application, ButtonType.RemoveButton );
                    }
                    else
                    {
                        this.removeIconButton = new RemoveIconButton( this, this.customization, this.application );
                    }
                }

                return this.removeIconButton;
            }

        }

        /// <summary>
        /// Set by the mouse enter and leave handlers before UpdateIcons runs.
        /// </summary>
        public bool IsMouseOver { get; set; }

        public IToggleButton LockIconButton
        {
            get
            {
                if( this.lockIconButton == null )
                {
                    if( this.Node is ICategoryNode )
                    {
                        this.lockIconButton = new CollectButton( this, this.customization, this.application, ButtonType.LockButton );
                    }
                    else
                    {
                        this.lockIconButton = new LockIconButton( this, this.customization );
                    }
                }

                return this.lockIconButton;
            }
        }

        public IToggleButton VisibleIconButton
        {
            get
            {
                if( this.visibleIconButton == null )
                {
                    if( this.Node is ICategoryNode )
                    {
                        this.visibleIconButton = new CollectButton( this, this.customization, this.application, ButtonType.VisibleButton );
                    }
                    else
                    {
                        this.visibleIconButton = new VisibleIconButton( this, this.customization );
                    }
                }

                return this.visibleIconButton;
            }
        }

        public INode Node { get; private set; }

        /// <summary>
        /// Asks the view model bound to the owning tree view to react to a structure change. It
        /// runs inline when there is no dispatcher or the caller is already on the UI thread;
        /// otherwise it blocks on Dispatcher.Invoke so the DataContext is read on the UI thread. If
        /// the tree view is not a FrameworkElement or its DataContext is another type, nothing
        /// happens.
        /// </summary>
        public void UpdateViewModel()
        {
            if( Application.Current?.Dispatcher == null ||
                Application.Current.Dispatcher.CheckAccess() )
            {
                if( ( this.TreeView as FrameworkElement )?.DataContext is CellDiagramViewModel vm )
                {
                    vm.OnStructureProviderChanged( this, EventArgs.Empty );
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        if( ( this.TreeView as FrameworkElement )?.DataContext is CellDiagramViewModel vm )
                        {
                            vm.OnStructureProviderChanged( this, EventArgs.Empty );
                        }
                    } );
            }
        }

        /// <summary>
        /// Renders each 3D window of the application again; a null application or a null window
        /// list makes this a no-op.
        /// </summary>
        public void WindowRender()
        {
            if( this.application?.Windows == null )
            {
                return;
            }

            foreach( IWindow3D windows in this.application.Windows )
            {
                windows.Render();
            }
        }

        public string AutomationId { get; }

        public void Dispose()
        {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        public string Name
        {
            get
            {
                return this.Node?.Name;
            }
            set
            {
                // Name only mirrors Node.Name; a rename must happen on the node, which then raises
                // NodeChanged with "Name".
                throw new NotSupportedException( nameof( this.Name ) );
            }
        }

        public string Category
        {
            get
            {
                // Null, empty and whitespace-only categories all fall back to the fixed
                // "#Undefined" key, so such nodes end up in one group.
                if( !String.IsNullOrWhiteSpace( this.Node?.Category ) )
                {
                    return this.Node?.Category;
                }

                return "#Undefined";
            }
        }

        /// <summary>
        /// Returns the node itself, and Equals and GetHashCode compare views through it.
        /// </summary>
        public override object Content
        {
            get
            {
                return this.Node;
            }
        }

        public Bitmap IconBitmap
        {
            get
            {
                return this.Node?.IconBitmap;
            }
        }

        public bool IsEnabled
        {
            get
            {
                // A view is enabled only when it has a node, the node reports enabled, and the
                // node's lock condition is not locked. A missing lock condition counts as
                // unlocked.
                return this.Node != null &&
                       this.Node.IsEnabled &&
                       !( this.Node?.LockCondition?.IsLocked ?? false );
            }
        }

        /// <summary>
        /// Disabled or locked nodes therefore cannot be selected.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return this.IsEnabled;
            }
        }

        public object LockConditionAwareToolTip
        {
            get
            {
                return this.lockConditionAwareToolTip;
            }
            private set
            {
                // Assigning the same instance is ignored, so the current tool tip is not disposed
                // while still in use and no redundant notification fires.
                if( Object.ReferenceEquals( this.lockConditionAwareToolTip, value ) )
                {
                    return;
                }

                if( this.lockConditionAwareToolTip is IDisposable disposableToolTip )
                {
                    disposableToolTip.Dispose();
                }

                this.lockConditionAwareToolTip = value;
                this.RaisePropertyChanged( nameof( this.LockConditionAwareToolTip ) );
            }
        }

        public Bitmap PreviewBitmap
        {
            get
            {
                return this.Node?.PreviewBitmap;
            }
        }

        public string SvgIconName
        {
            get
            {
                return this.Node?.SvgIconName;
            }
        }

        IList<TreeNodeEx> ICellDiagramNodeView.Children
        {
            get
            {
                return this.Children;
            }
        }

        TreeNodeEx ICellDiagramNodeView.Parent
        {
            get
            {
                return this.Parent;
            }
        }

        /// <summary>
        /// The payload must be a non-empty Dictionary&lt;object, IList&gt;, and its keys are taken
        /// as the dragged items. After a successful Drop it returns Copy|Move; in every other case
        /// it returns None and leaves the node untouched.
        /// </summary>
        public override DragDropEffects AcceptData( IDataObject dataObject, int position = -1 )
        {
            if( !( dataObject.GetData( typeof( Dictionary<object, IList> ) ) is Dictionary<object, IList> data ) ||
                !data.Any() )
            {
                return DragDropEffects.None;
            }

            if( this.Node is IDropTarget dropTarget )
            {
                var dragDropInfo = this.CreateDragDropInfo( data.Select( x => x.Key ) );

                // CanDrop is checked again here instead of relying on an earlier CanAcceptData
                // call, so Drop runs only when the target agrees.
                if( dropTarget.CanDrop( dragDropInfo ) )
                {
                    dropTarget.Drop( dragDropInfo );
                    return DragDropEffects.Copy | DragDropEffects.Move;
                }
            }

            return DragDropEffects.None;
        }

        /// <summary>
        /// Applies the same payload test as AcceptData plus a simulation guard: while the
        /// simulation is active or running, no drop is accepted. Needs a view built with a non-null
        /// application.
        /// </summary>
        public override bool CanAcceptData( IDataObject dataObject, int position = -1 )
        {
            if( this.application.Simulation.IsActive || this.application.Simulation.IsRunning )
            {
                return false;
            }

            if( !( dataObject.GetData( typeof( Dictionary<object, IList> ) ) is Dictionary<object, IList> data ) ||
                !data.Any() )
            {
                return false;
            }

            if( !( this.Node is IDropTarget dropTarget ) )
            {
                return false;
            }

            return dropTarget.CanDrop( this.CreateDragDropInfo( data.Select( x => x.Key ) ) );
        }

        /// <summary>
        /// Produces a fresh view over the same node. With providers, the children are rebuilt from
        /// the providers rather than copied. A custom AutomationId is not carried over, so the
        /// clone falls back to the node's name.
        /// </summary>
        public override object Clone()
        {
            if( this.structureProviders == null )
            {
                return new CellDiagramNodeView( this.Node, this.application, this.customization );
            }

            return new CellDiagramNodeView( this.Node, this.structureProviders, this.application, this.customization );
        }

        /// <summary>
        /// Two views are equal when they wrap equal nodes, or when neither wraps a node. Comparison
        /// is by node rather than by identity, so a clone equals its source.
        /// </summary>
        public override bool Equals( object obj )
        {
            if( obj is CellDiagramNodeView node &&
                node.Content != null )
            {
                return node.Content.Equals( this.Content );
            }

            return ( obj is CellDiagramNodeView node2 ) && ( node2.Content == null ) && ( this.Content == null );
        }

        /// <summary>
        /// All node-less views share the hash -1, which is consistent with Equals treating them as
        /// equal.
        /// </summary>
        public override int GetHashCode()
        {
            if( this.Content == null )
            {
                return -1;
            }

            return this.Content.GetHashCode();
        }

        /// <summary>
        /// Just before the menu shows, each IActionItem in it re-evaluates whether it can execute,
        /// so its enabled state reflects the current node. Other menu entries are left alone.
        /// </summary>
        public override void OnContextMenuOpening( ContextMenuEventArgs e )
        {
            base.OnContextMenuOpening( e );

            if( this.ContextMenu == null )
            {
                return;
            }

            foreach( object action in this.ContextMenu )
            {
                if( action is IActionItem actionItem )
                {
                    actionItem.EvaluateCanExecute();
                }
            }
        }

        /// <summary>
        /// Icons refresh only for enabled, unlocked nodes, while IsMouseOver is tracked for every
        /// node.
        /// </summary>
        public override void OnMouseEnter( MouseEventArgs e )
        {
            base.OnMouseEnter( e );
            this.IsMouseOver = true;

            if( !( !this.IsEnabled ||
                   ( this.Node?.LockCondition?.IsLocked ?? false ) ) )
            {
                this.UpdateIcons();
            }
        }

        public override void OnMouseLeave( MouseEventArgs e )
        {
            base.OnMouseLeave( e );
            this.IsMouseOver = false;

            if( !( !this.IsEnabled ||
                   ( this.Node?.LockCondition?.IsLocked ?? false ) ) )
            {
                this.UpdateIcons();
            }

        }

        /// <summary>
        /// Name is Node?.Name, so a node-less view yields null.
        /// </summary>
        public override string ToString()
        {
            if( this.Node == null )
            {
                return this.Name;
            }

            return this.Node.Name;
        }

        /// <summary>
        /// Reading the three getters creates any button not built yet.
        /// </summary>
        public void UpdateIcons()
        {
            this.LockIconButton.UpdateIcon();
            this.VisibleIconButton.UpdateIcon();
            this.RemoveIconButton.UpdateIcon();
        }

        /// <summary>
        /// The unhooking, button disposal and clearing run only on the first call made while a node
        /// is present, because Node is set to null at the end. Children are disposed recursively
        /// and cleared on every call; the disposing flag is only passed down.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if( this.Node != null )
            {
                this.Node.NodeChanged -= this.Node_NodeChanged;
                this.visibleIconButton?.Dispose();
                this.lockIconButton?.Dispose();
                this.removeIconButton?.Dispose();
                this.ContextMenu = null;
                this.Node = null;
            }

            this.Children.OfType<CellDiagramNodeView>().ForEach( x => x.Dispose( disposing ) );
            this.Children.Clear();
        }

        /// <summary>
        /// A node is expandable only when it has at least one child and is enabled and unlocked, so
        /// locked branches cannot be opened.
        /// </summary>
        protected override Boolean GetIsExpandable()
        {
            Boolean lstLocked = ( !this.IsEnabled || ( this.Node?.LockCondition?.IsLocked ?? false ) );
            return (this.Children != null && this.Children.Any() && !lstLocked);
        }

        /// <summary>
        /// A missing dictionary or key throws ResourceReferenceKeyNotFoundException. That exception
        /// surfaces from the constructor, through CreateToolTip, for nodes without a lock
        /// condition.
        /// </summary>
        private static Style LoadToolTipStyle()
        {
            if( vcToolTipStyle != null )
            {
                return vcToolTipStyle;
            }

            var resourceDictionary = Application.LoadComponent(
                    new Uri( "UX.Shared;component/Controls/VCThemes/VCToolTip.xaml", UriKind.RelativeOrAbsolute ) ) as
                ResourceDictionary;

            if( resourceDictionary == null ||
                !resourceDictionary.Contains( "VCToolTipStyle" ) )
            {
                throw new ResourceReferenceKeyNotFoundException( "Tool tip style not found.",
                    "VCToolTipStyle" );
            }

            vcToolTipStyle = (Style)resourceDictionary["VCToolTipStyle"];
            return vcToolTipStyle;
        }

        /// <summary>
        /// Runs the providers in list order and sorts each provider's children by Order before
        /// wrapping them. A provider that throws is reported to the message service as an error and
        /// contributes no children, while later providers still run. The try covers only
        /// GetChildNodes and the sorting, not the recursive construction of child views.
        /// </summary>
        private IEnumerable<TreeNodeEx> CreateChildren()
        {
            foreach( var provider in this.structureProviders )
            {
                var childNodes = new List<INode>();

                try
                {
                    childNodes.AddRange( provider.GetChildNodes( this.Node ).OrderBy( x => x.Order ) );
                }
                catch( Exception ex )
                {
                    this.MessageService.AppendMessage( ex.ToString(), MessageLevel.Error, true );
                }

                foreach( var node in childNodes )
                {
                    yield return new CellDiagramNodeView( node, this.structureProviders, this.application,
                        this.customization );
                }
            }
        }

        private void CreateContextMenu()
        {
            if( this.Node?.Actions != null &&
                this.Node.Actions.Any() )
            {
                // Actions are stored sorted by Order; a node with no actions gets no menu at all
                // rather than an empty one.
                this.ContextMenu = this.Node.Actions.OrderBy( x => x.Order ).ToList();
            }
            else
            {
                this.ContextMenu = null;
            }
        }

        private DragDropInfo CreateDragDropInfo( IEnumerable<object> droppedItems )
        {
            return new DragDropInfo( this.CreateDropItems( droppedItems ) );
        }

        /// <summary>
        /// Items that are not CellDiagramNodeView, or whose serializable data is not an INode, are
        /// silently skipped. Each dragged view's IsBeingCopied flag decides between Copy and Move
        /// for that item.
        /// </summary>
        private IEnumerable<DropItem> CreateDropItems( IEnumerable itemsToDrag )
        {
            foreach( var item in itemsToDrag )
            {
                if( item is CellDiagramNodeView node )
                {
                    if( node.GetData( DataFormats.Serializable ) is INode iNode )
                    {
                        yield return new DropItem( iNode, node.IsBeingCopied ? DropAction.Copy : DropAction.Move );
                    }
                }
            }
        }

        /// <summary>
        /// Runs at construction and again when the name or the lock condition changes. The content
        /// is a snapshot of the current name, or empty text when there is none.
        /// </summary>
        private void CreateToolTip()
        {
            ToolTip lockConditionAwareToolTip = this.Node?.LockCondition != null
                ? ToolTipWithLockConditionInfo.Create( this.Node.LockCondition )
                : new ToolTip { Style = LoadToolTipStyle() };

            lockConditionAwareToolTip.Content = this.Name ?? String.Empty;
            this.LockConditionAwareToolTip = lockConditionAwareToolTip;
        }

        /// <summary>
        /// Senders that are not INode are ignored. Plain EventArgs means an unspecified change, so
        /// the whole view model is refreshed; a ValueEventArgs names the property that changed.
        /// </summary>
        private void Node_NodeChanged( object sender, EventArgs e )
        {
            if( !( sender is INode sendingNode ) )
            {
                return;
            }

            if( !( e is ValueEventArgs valueEventArgs ) )
            {
                this.UpdateViewModel();
                return;
            }

            switch( valueEventArgs.Value )
            {
                // The tool tip is rebuilt because its content holds a copy of the name.
                case nameof( this.Name ):
                    this.CreateToolTip();
                    this.RaisePropertyChanged( nameof( this.Name ) );
                    break;
                case nameof( this.SvgIconName ):
                    this.RaisePropertyChanged( nameof( this.SvgIconName ) );
                    break;
                case nameof( this.IconBitmap ):
                    this.RaisePropertyChanged( nameof( this.IconBitmap ) );
                    break;
                // For example, a Value of "IsEnabled" both notifies the binding and refreshes the
                // view model.
                case nameof( this.IsEnabled ):
                    this.RaisePropertyChanged( nameof( this.IsEnabled ) );
                    this.UpdateViewModel();
                    break;
                // nameof yields just "LockCondition". A lock change affects both the tool tip and
                // IsEnabled, so both are refreshed, but the view model is not.
                case nameof( this.Node.LockCondition ):
                    this.CreateToolTip();
                    this.RaisePropertyChanged( nameof( this.IsEnabled ) );
                    break;
                // Any other property name falls back to a full view-model refresh.
                default:
                    this.UpdateViewModel();
                    break;
            }
        }

        /// <summary>
        /// Resolved from the IoC container on first use, in the error path of CreateChildren, and
        /// then cached.
        /// </summary>
        private TelveVo.Create3D.IMessageService messageService;

        private TelveVo.Create3D.IMessageService MessageService
        {
            get
            {
                return this.messageService ?? ( this.messageService = IoC.Get<IMessageService>() );
            }
        }

    }
}
