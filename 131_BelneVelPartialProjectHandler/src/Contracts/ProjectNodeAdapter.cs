/*
 * A node in a checkable project tree whose check state is kept in step between parents and
 * children. Setting Checked to true or false pushes that value down to every child. Every change
 * also makes the parent recompute its own state from its children, so a parent reads true or false
 * only when all of its children agree, and null otherwise. Changes are announced through
 * NotifyPropertyChanged so bound views update.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.PartialProjectHandler.Contracts
{
    public class ProjectNodeAdapter : NotifyPropertyChanged
    {
        private bool isExpanded;
        /// <summary>
        /// Nodes have a check state by default, and the tree starts fully checked.
        /// </summary>
        private bool hasCheckedState = true;

        public ProjectNodeAdapter(ProjectNodeAdapter parent)
        {
            Parent = parent;
            Nodes = new List<ProjectNodeAdapter>();
            isExpanded = true;
        }

        private bool? internalChecked = true; // default value

        /// <summary>
        /// Null is stored but never pushed down. If the parent is independent and all its children
        /// end up unchecked, the parent becomes null instead of false. For example, unchecking the
        /// only checked child of an independent node leaves that node indeterminate.
        /// </summary>
        public bool? Checked {
            get { return internalChecked; }
            set {
                if (internalChecked == value) {
                    return;
                }

                internalChecked = value;

                if (value.HasValue) {
                    foreach (ProjectNodeAdapter child in Nodes) {
                        child.Checked = value;
                    }

                    // Setting each child re-enters this setter through the child's parent update,
                    // which can overwrite this node's state partway through. The value is
                    // therefore restored after the loop.
                    internalChecked = value;
                }

                if (Parent is not null) {
                    bool? parentChecked = Parent.ChildChanged();
                    if (Parent.IsIndependentNode && parentChecked.HasValue && !parentChecked.Value) {
                        Parent.Checked = null;
                    } else {
                        Parent.Checked = parentChecked;
                    }
                }

                FirePropertyChanged(() => Checked);
            }
        }

        public bool IsExpanded {
            get { return isExpanded; }
            // ReSharper disable once UnusedMember.Global
            set {
                if (isExpanded == value) {
                    return;
                }

                isExpanded = value;
                FirePropertyChanged(() => IsExpanded);
            }
        }

        public string DtmSystemTag { get; set; }


        public bool HasCheckedState {
            get { return hasCheckedState; }
            // ReSharper disable once UnusedMember.Global
            set {
                hasCheckedState = value;
                FirePropertyChanged(() => HasCheckedState);
            }
        }

        public object Icon { get; set; }

        public bool IsIndependentNode { get; set; }

        public string NodeName { get; set; }

        public IList<ProjectNodeAdapter> Nodes { get; set; }

        public ProjectNodeAdapter Parent { get; private set; }

        public object Tag { get; set; }

        public override string ToString()
        {
            return $"{NodeName}( Checked = {Checked})";
        }

        /// <summary>
        /// Returns the first child's state only if every later child has a value equal to it. A
        /// single child is returned as it is, even when null, and a node with no children gives
        /// null. Example: children true, true, false give null.
        /// </summary>
        private bool? ChildChanged()
        {
            bool? state = null;
            ProjectNodeAdapter firstChild = Nodes.FirstOrDefault();
            if (firstChild is not null) {
                state = firstChild.Checked;
            }

            if (Nodes.Count == 1) {
                return state;
            }

            for (var i = 1; i < Nodes.Count; i++) {
                if (!Nodes[i].Checked.HasValue || Nodes[i].Checked != state) {
                    return null;
                }
            }

            return state;
        }
    }
}
