// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Tool;

namespace Northwoods.GoXam
{
    /// <summary>The diagram control.</summary>
    public partial class Diagram : Control
    {
        private DraggingTool draggingTool;
        private LinkingTool linkingTool;
        private RelinkingTool relinkingTool;
        private CommandHandler commandHandler;

        public Diagram()
        {
            this.Panel = new DiagramPanel { Diagram = this };
            this.LayoutManager = new LayoutManager(this);
        }

        public static string LicenseKey { get; set; }

        public event SelectionChangedEventHandler SelectionChanged;

        public event EventHandler<DiagramEventArgs> SelectionDeleting;

        public event EventHandler<DiagramEventArgs> SelectionDeleted;

        public event EventHandler<DiagramEventArgs> TemplateApplied;

        /// <summary>The panel that shows the diagram's parts.</summary>
        public DiagramPanel Panel { get; }

        public LayoutManager LayoutManager { get; }

        public IDiagramModel Model { get; set; }

        public DiagramLayout Layout { get; set; }

        public PartManager PartManager
        {
            get { return this.partManager; }
            set
            {
                this.partManager = value;
                if (value != null)
                {
                    value.Diagram = this;
                }
            }
        }

        private PartManager partManager;

        public StretchPolicy Stretch { get; set; }

        public DraggingTool DraggingTool
        {
            get { return this.draggingTool; }
            set { this.draggingTool = value; if (value != null) value.Diagram = this; }
        }

        public LinkingTool LinkingTool
        {
            get { return this.linkingTool; }
            set { this.linkingTool = value; if (value != null) value.Diagram = this; }
        }

        public RelinkingTool RelinkingTool
        {
            get { return this.relinkingTool; }
            set { this.relinkingTool = value; if (value != null) value.Diagram = this; }
        }

        public CommandHandler CommandHandler
        {
            get { return this.commandHandler; }
            set { this.commandHandler = value; if (value != null) value.Diagram = this; }
        }

        /// <summary>
        /// Nodes and Links are plain lists that nothing in this stub fills from Model, whereas
        /// GoXam's Nodes and Links enumerate the parts it creates for the model's data.
        /// </summary>
        public IList<Node> Nodes { get; } = new List<Node>();

        public IList<Link> Links { get; } = new List<Link>();

        public Point LastMousePointInModel { get; set; }

        public ObservableCollection<Part> SelectedParts { get; } = new ObservableCollection<Part>();

        public Node SelectedNode
        {
            get { return this.SelectedParts.OfType<Node>().FirstOrDefault(); }
            set { this.Select(value); }
        }

        public Group SelectedGroup { get { return this.SelectedParts.OfType<Group>().FirstOrDefault(); } }

        public Link SelectedLink
        {
            get { return this.SelectedParts.OfType<Link>().FirstOrDefault(); }
            set { this.Select(value); }
        }

        /// <summary>Makes the part the only selected one; null clears the selection.</summary>
        public void Select(Part part)
        {
            var removed = this.SelectedParts.ToList();
            this.SelectedParts.Clear();
            if (part != null)
                this.SelectedParts.Add(part);
            this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removed, part == null ? new List<Part>() : new List<Part> { part }));
        }

        /// <summary>Makes the parts the selected ones.</summary>
        public void Select(IEnumerable<Part> parts)
        {
            var removed = this.SelectedParts.ToList();
            var added = (parts ?? Enumerable.Empty<Part>()).ToList();
            this.SelectedParts.Clear();
            foreach (var part in added)
                this.SelectedParts.Add(part);
            this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removed, added));
        }

        public void LayoutDiagram()
        {
            this.LayoutManager.LayoutDiagram();
        }

        /// <summary>Finds a resource by key from the element upwards through its resource dictionaries.</summary>
        public static T FindResource<T>(DependencyObject elt, object key) where T : class
        {
            return (elt as FrameworkElement)?.TryFindResource(key) as T;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.TemplateApplied?.Invoke(this, new DiagramEventArgs());
        }

        /// <summary>Deletes the selected parts unless a SelectionDeleting handler handles it.</summary>
        public void DeleteSelection()
        {
            var e = new DiagramEventArgs();
            this.SelectionDeleting?.Invoke(this, e);
            if (!e.Handled)
            {
                // This stub only empties SelectedParts before raising SelectionDeleted. The parts
                // stay in Nodes, Links and the model, unlike GoXam, which removes the deleted
                // parts.
                this.SelectedParts.Clear();
                this.SelectionDeleted?.Invoke(this, new DiagramEventArgs());
            }
        }
    }
}
