/*
 * UI Automation peer for a link's shape that exposes the SelectionItem pattern and maps its calls
 * onto the selection of the diagram that holds the link. Each member first recovers the link and
 * its diagram from the element tree. When either cannot be found, the selection calls do nothing,
 * IsSelected is false and SelectionContainer is null.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Media;

using Northwoods.GoXam;

namespace BelneVel.CellConfiguration.View {
    public class LinkShapeAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider {
        public LinkShapeAutomationPeer(FrameworkElement owner)
            : base(owner) {

        }

        public bool IsSelected {
            get {
                Link link = this.GetLink();
                if (link != null) {
                    Diagram diagram = this.GetDiagram(link);
                    if (diagram != null) {
                        return diagram.SelectedParts.Contains(link);
                    }
                }
                return false;
            }
        }


        public IRawElementProviderSimple SelectionContainer {
            get {
                Link link = this.GetLink();
                if (link != null) {
                    Diagram diagram = this.GetDiagram(link);
                    if (diagram != null) {
                        // Returns null when the diagram does not implement
                        // IRawElementProviderSimple.
                        return diagram as IRawElementProviderSimple;
                    }
                }
                return null;
            }
        }


        /// <summary>
        /// Adds the link to the selection without removing the parts already selected.
        /// </summary>
        public void AddToSelection() {

            Link link = this.GetLink();
            if (link != null) {
                Diagram diagram = this.GetDiagram(link);
                if (diagram != null) {
                    diagram.SelectedParts.Add(link);
                }
            }

        }

        public override object GetPattern(PatternInterface patternInterface) {
            if (patternInterface == PatternInterface.SelectionItem) {
                return this;
            }
            return base.GetPattern(patternInterface);
        }

        public void RemoveFromSelection() {
            Link link = this.GetLink();
            if (link != null) {
                Diagram diagram = this.GetDiagram(link);
                if (diagram != null) {
                    diagram.SelectedParts.Remove(link);
                }
            }
        }

        public void Select() {

            Link link = this.GetLink();
            if (link != null) {
                Diagram diagram = this.GetDiagram(link);
                if (diagram != null) {
                    // Unlike AddToSelection, this selects through the diagram instead of adding to
                    // SelectedParts directly.
                    diagram.Select(link);
                }
            }
        }

        /// <summary>
        /// Reports the owner's runtime type name as the automation class name.
        /// </summary>
        protected override string GetClassNameCore() {
            return this.Owner.GetType().Name;
        }

        /// <summary>
        /// Counts the shape as a control element, so it appears in the control view of the
        /// automation tree.
        /// </summary>
        protected override bool IsControlElementCore() {
            return true;
        }

        /// <summary>
        /// Expects the diagram panel exactly two visual levels above the link; any other nesting
        /// returns null.
        /// </summary>
        private Diagram GetDiagram(DependencyObject link) {
            var diagramPanel = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(link)) as DiagramPanel;
            if (diagramPanel == null)
                return null;
            return diagramPanel.Diagram;
        }

        /// <summary>
        /// The owner must be a LinkShape whose logical parent is a LinkPanel, and that panel's
        /// visual parent must be the Link; otherwise this returns null.
        /// </summary>
        private Link GetLink() {
            LinkShape linkShape = this.Owner as LinkShape;
            if (linkShape != null) {
                var panel = ((FrameworkElement)linkShape).Parent as LinkPanel;
                return panel != null ? VisualTreeHelper.GetParent(panel) as Link : null;
            }
            return null;
        }
    }
}
