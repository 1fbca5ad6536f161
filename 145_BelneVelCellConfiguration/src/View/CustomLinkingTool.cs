/*
 * Linking tool that lets the view model decide whether two nodes may be connected and leaves the
 * connection itself to the view. IsValidLink accepts a pair only when GetLinkingOptions returns at
 * least one option. DoMouseUp passes those same options to view.ExecuteLinking instead of letting
 * the base tool create the link, then stops the tool whether or not a link was made.
 */
using System.Windows;
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;
using BelneVel.CellConfiguration.ViewModel;
using System.Windows.Media;

namespace BelneVel.CellConfiguration.View {
    public class CustomLinkingTool : LinkingTool {
        private readonly CellConfigurationView view;
        private readonly CellConfigurationViewModel viewModel;

        public CustomLinkingTool(CellConfigurationView view, CellConfigurationViewModel viewModel) {
            this.view = view;
            this.viewModel = viewModel;

            this.PortGravity = 30;
        }

        public override bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport) {
            var options = viewModel.GetLinkingOptions((NodeViewModel)fromnode.Data, (NodeViewModel)tonode.Data);
            return options != null && options.Count > 0;
        }

        public override void DoMouseUp() {
            if (OriginalFromNode != null && FindTargetPort(this.Forwards) != null) {
                // Despite its name, fromNodeControl is the node that owns the target port, which
                // is the link's destination end.
                var fromNodeControl = FindAncestor<Node>(TargetPort);
                if (fromNodeControl != null) {
                    var options = viewModel.GetLinkingOptions((NodeViewModel)OriginalFromNode.Data, (NodeViewModel)fromNodeControl.Data);
                    if (options != null && options.Count > 0) {
                        view.ExecuteLinking(options, (NodeViewModel)OriginalFromNode.Data, (NodeViewModel)fromNodeControl.Data);
                    }
                }
            }
            StopTool();
        }

        /// <summary>
        /// Walks up the visual tree starting from the parent of v, so v itself is never returned;
        /// returns null when no ancestor of type T exists.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject v) where T : DependencyObject {
            if (v == null)
                return null;
            var parent = VisualTreeHelper.GetParent(v);
            if (parent == null)
                return null;
            var ancestor = parent as T;
            return ancestor ?? FindAncestor<T>(parent);
        }
    }
}
