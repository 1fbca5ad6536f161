/*
 * Wraps a properties node as a tree model. The constructor builds a model for every child node,
 * recursively, and a PropertyModel for every property, so the whole subtree exists as soon as the
 * root is created. Childs joins both lists, child nodes first and then properties, for a view that
 * shows them in one tree, and Parent links each model back toward the root, which has a null
 * parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.RuntimeTools.PropertiesNodeEditor
{
    public class PropertiesNodeModel
    {
        private readonly PropertiesNodeModel parent;
        private readonly BelneVel.Atoms.IPropertiesNode node;
        private readonly System.Collections.Generic.List<BelneVel.RuntimeTools.PropertiesNodeEditor.PropertiesNodeModel> nodes;
        private readonly System.Collections.Generic.List<BelneVel.RuntimeTools.PropertiesNodeEditor.PropertyModel> properties;
        private readonly System.Collections.Generic.List<object> childs;

        public PropertiesNodeModel(
            BelneVel.RuntimeTools.PropertiesNodeEditor.PropertiesNodeModel parent,
            BelneVel.Atoms.IPropertiesNode node)
        {
            this.parent = parent;
            this.node = node;
            // Recursive: each child node builds its own children and properties in turn, with this
            // model as its parent.
            nodes = node.Nodes.Select((n) => new PropertiesNodeModel(this, n)).ToList();
            properties = node.Properties.Select((n) => new PropertyModel(this, n)).ToList();
            childs = new List<object>(nodes.Count + properties.Count);
            childs.AddRange(nodes.Select(n => n));
            childs.AddRange(properties.Select(n => n));
        }

        /// <summary>
        /// A null or empty DisplayName falls back to the node's DefaultName.
        /// </summary>
        public string Name => string.IsNullOrEmpty(this.node.DisplayName) ? this.node.DefaultName() : this.node.DisplayName;

        public BelneVel.Atoms.IPropertiesNode Node => node;

        public System.Collections.Generic.List<BelneVel.RuntimeTools.PropertiesNodeEditor.PropertiesNodeModel> Nodes => this.nodes;

        public System.Collections.Generic.List<BelneVel.RuntimeTools.PropertiesNodeEditor.PropertyModel> Properties => this.properties;

        public System.Collections.Generic.IList<object> Childs => childs;

        public BelneVel.RuntimeTools.PropertiesNodeEditor.PropertiesNodeModel Parent => this.parent;

        #region Commands

        private System.Windows.Input.ICommand addPropertyCommand;

        public System.Windows.Input.ICommand AddPropertyCommand => addPropertyCommand ?? (addPropertyCommand = new RelayCommand(AddProperty));

        /// <summary>
        /// Writes the value "hello" under the key "New" inside an OsTrans scope opened on the node,
        /// calling EndUpdate before the scope is disposed; the Nodes, Properties and Childs lists
        /// are not rebuilt here.
        /// </summary>
        private void AddProperty(object obj)
        {
            using (var trans = new BelneVel.AtomsServices.OsTrans(Node))
            {
                Node.SetValue("New", "hello");
                trans.EndUpdate();
            }
        }
        #endregion
    }
}
