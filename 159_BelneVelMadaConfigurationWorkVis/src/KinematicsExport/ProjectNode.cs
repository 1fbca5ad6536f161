/*
 * Models one node of the export selection tree with a nullable check state, where null means a
 * mixed selection. Setting a value pushes it down to the children and then recomputes the parent's
 * state from its children. Root nodes hold the children, and leaves carry the exported object in
 * Tag.
 */
using BelneVel.CoreUtil.Windows;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.WorkVisual.KinematicsExport
{
    public class ProjectNode : NotifyPropertyChanged
    {
        private bool? internalChecked = true;

        public ProjectNode(ProjectNode parent)
        {
            Parent = parent;
            if (Parent == null)
            {
                Nodes = new List<ProjectNode>();
            }
            // internalChecked already starts as true, so this assignment returns at the equality
            // check and raises no notification.
            Checked = true;
            HasCheckedState = true;
        }

        public bool? Checked
        {
            get { return internalChecked; }
            set
            {
                if (internalChecked == value) return;

                internalChecked = value;
                // A null state is never pushed down. During the loop each child update recomputes
                // this node through ChildChanged, which can set it to null for a while; the last
                // child brings back the common value.
                if (value != null && Nodes != null)
                    foreach (ProjectNode node in Nodes)
                        node.Checked = value;
                if (Parent != null)
                    Parent.Checked = Parent.ChildChanged();
                FirePropertyChanged("Checked", "HasCheckedNodes");
            }
        }

        public List<ProjectNode> Nodes { get; set; }

        public ProjectNode Parent { get; private set; }

        public string NodeName { get; set; }

        public object Tag { get; set; }

        public bool HasCheckedState { get; private set; }

        public object Icon { get; set;}
        
        public bool HasCheckedNodes
        {
            get
            {
                // A leaf reports its own check, and a root reports whether any child is checked.
                if (Parent != null)
                {
                    return Checked.GetValueOrDefault(false);
                }
                return Nodes.Count(node => node.Checked.GetValueOrDefault(false)) > 0;
            }
        }

        public override string ToString()
        {
            return $"{NodeName}( Checked = {Checked})";
        }

        private bool? ChildChanged()
        {
            // Examples: children true, true, false give null; all false gives false; a single
            // child passes its state through; no children gives null.
            bool? checkedState = null;
            ProjectNode child = Nodes.FirstOrDefault();
            if (child != null)
            {
                checkedState = child.Checked;
            }

            if (Nodes.Count == 1)
            {
                return checkedState;
            }

            foreach (ProjectNode node in Nodes)
            {
                if (node.Checked == null)
                {
                    return null;
                }
                if (checkedState != node.Checked.Value)
                {
                    return null;
                }
            }
            return checkedState;
        }
    }
}
