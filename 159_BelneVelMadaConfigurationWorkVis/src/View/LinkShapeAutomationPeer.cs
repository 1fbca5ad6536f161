namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Northwoods.GoXam;
    using Northwoods.GoXam.Model;
    using Northwoods.GoXam.Tool;

    /// <summary>
    /// Automation peer that makes a <see cref="LinkShape"/> selectable via the UI Automation API.
    /// </summary>
    public class LinkShapeAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
    {
        /// <param name="owner">The <see cref="FrameworkElement"></see> that is associated with this <see cref="AutomationPeer"></see>.</param>
        public LinkShapeAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Determine, if <see cref="LinkShape"/> is selected.
        /// </summary>
        public bool IsSelected
        {
            // False whenever the owner is not a LinkShape inside a Link, or when no diagram is
            // found.
            get
            {
                Link link = GetLink();
                if (link != null)
                {
                    Diagram diagram = GetDiagram(link);
                    if (diagram != null)
                    {
                        return diagram.SelectedParts.Contains(link);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Get the UI Automation provider that implements ISelectionProvider and acts as the container for the calling object.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer
        {
            // Null when there is no diagram, or when the diagram does not implement
            // IRawElementProviderSimple.
            get
            {
                Link link = GetLink();
                if (link != null)
                {
                    Diagram diagram = GetDiagram(link);
                    if (diagram != null)
                    {
                        return diagram as IRawElementProviderSimple;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Adds link to a collection of selected <see cref="Northwoods.GoXam.Diagram"/> items.
        /// </summary>
        public void AddToSelection()
        {
            Link link = GetLink();
            if (link != null)
            {
                Diagram diagram = GetDiagram(link);
                if (diagram != null)
                {
                    // Adds to the existing selection, unlike Select, which replaces it.
                    diagram.SelectedParts.Add(link);
                }
            }
        }

        /// <summary>
        /// Override from <see cref="FrameworkElementAutomationPeer"/>. Used to get the Pattern interface of this class. 
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            // Returning this exposes the SelectionItem pattern. All other patterns come from the
            // base peer.
            if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        /// <summary>
        /// Removes a element from a collection of selected <see cref="Northwoods.GoXam.Diagram"/> items.
        /// </summary>
        public void RemoveFromSelection()
        {
            Link link = GetLink();
            if (link != null)
            {
                Diagram diagram = GetDiagram(link);
                if (diagram != null)
                {
                    diagram.SelectedParts.Remove(link);
                }
            }
        }

        /// <summary>
        /// Select link in <see cref="Northwoods.GoXam.Diagram"/>
        /// </summary>
        public void Select()
        {
            Link link = GetLink();
            if (link != null)
            {
                Diagram diagram = GetDiagram(link);
                if (diagram != null)
                {
                    // Diagram.Select makes the link the only selected part.
                    diagram.Select(link);
                }
            }
        }

        /// <summary>
        /// Called by <see cref="AutomationPeer.GetClassName"/> and is implemented in <see cref="FrameworkElementAutomationPeer"/>.
        /// </summary>
        protected override string GetClassNameCore()
        {
            // Reports the runtime type name of the owner, so automation clients see the concrete
            // shape type.
            return Owner.GetType().Name;
        }

        /// <summary>
        /// Called by <see cref="AutomationPeer.IsControlElement"/>.
        /// </summary>
        protected override bool IsControlElementCore()
        {
            return true;
        }

        /// <summary>
        /// Gets the <see cref="Northwoods.GoXam.Diagram"/> of a <see cref="Northwoods.GoXam.Link"/>.
        /// </summary>
        private Diagram GetDiagram(Link link)
        {
            // Expects the link to sit exactly two visual levels below its DiagramPanel. Any other
            // nesting yields null.
            DiagramPanel panel = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(link)) as DiagramPanel;
            if (panel != null)
            {
                return panel.Diagram;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="Northwoods.GoXam.Link"/> which owns this peer.
        /// </summary>
        private Link GetLink()
        {
            LinkShape shape = Owner as LinkShape;
            if (shape != null)
            {
                // Walks from the shape's logical parent, a LinkPanel, up to its visual parent
                // Link. The result is null if the parent is not a LinkPanel.
                LinkPanel linkPanel = shape.Parent as LinkPanel;
                return linkPanel != null ? VisualTreeHelper.GetParent(linkPanel) as Link : null;
            }
            return null;
        }
    }
}
