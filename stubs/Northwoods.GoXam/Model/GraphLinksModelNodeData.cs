// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;
using System.ComponentModel;
using System.Windows;

namespace Northwoods.GoXam.Model
{
    /// <summary>Node data with a key, optionally a group (subgraph) holding other nodes by key.</summary>
    [Serializable]
    public class GraphLinksModelNodeData<NodeKey> : INotifyPropertyChanged
    {
        private NodeKey key;
        private bool isSubGraph;
        private NodeKey subGraphKey;

        public event PropertyChangedEventHandler PropertyChanged;

        private string text;
        private string category;
        private Point location;

        /// <summary>The text shown for the node.</summary>
        public string Text { get { return this.text; } set { var old = this.text; this.text = value; RaisePropertyChanged("Text", old, value); } }

        /// <summary>The name of the template the node is shown with.</summary>
        public string Category { get { return this.category; } set { var old = this.category; this.category = value; RaisePropertyChanged("Category", old, value); } }

        public Point Location { get { return this.location; } set { var old = this.location; this.location = value; RaisePropertyChanged("Location", old, value); } }

        public NodeKey Key { get { return this.key; } set { var old = this.key; this.key = value; RaisePropertyChanged("Key", old, value); } }

        public bool IsSubGraph { get { return this.isSubGraph; } set { var old = this.isSubGraph; this.isSubGraph = value; RaisePropertyChanged("IsSubGraph", old, value); } }

        /// <summary>The key of the group this node belongs to.</summary>
        public NodeKey SubGraphKey { get { return this.subGraphKey; } set { var old = this.subGraphKey; this.subGraphKey = value; RaisePropertyChanged("SubGraphKey", old, value); } }

        protected void RaisePropertyChanged(string pname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pname));
        }

        /// <summary>Tells listeners that a property changed; nothing is raised when the value stayed equal.</summary>
        protected virtual void RaisePropertyChanged(string pname, object oldval, object newval)
        {
            if (Equals(oldval, newval))
                return;
            OnPropertyChanged(new ModelChangedEventArgs { Change = ModelChange.Property, Data = this, PropertyName = pname, OldValue = oldval, NewValue = newval });
        }

        public virtual void OnPropertyChanged(ModelChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
        }
    }
}
