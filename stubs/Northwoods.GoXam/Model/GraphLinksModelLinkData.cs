// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;
using System.ComponentModel;

namespace Northwoods.GoXam.Model
{
    /// <summary>Link data that names its end nodes and ports by key.</summary>
    [Serializable]
    public class GraphLinksModelLinkData<NodeKey, PortKey> : INotifyPropertyChanged
    {
        private NodeKey from;
        private PortKey fromPort;
        private NodeKey to;
        private PortKey toPort;

        public GraphLinksModelLinkData()
        {
        }

        public GraphLinksModelLinkData(NodeKey from, PortKey fromport, NodeKey to, PortKey toport)
        {
            this.from = from;
            this.fromPort = fromport;
            this.to = to;
            this.toPort = toport;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string category;

        /// <summary>The name of the template the link is shown with.</summary>
        public string Category { get { return this.category; } set { var old = this.category; this.category = value; RaisePropertyChanged("Category", old, value); } }

        public NodeKey From { get { return this.from; } set { var old = this.from; this.from = value; RaisePropertyChanged("From", old, value); } }

        public PortKey FromPort { get { return this.fromPort; } set { var old = this.fromPort; this.fromPort = value; RaisePropertyChanged("FromPort", old, value); } }

        public NodeKey To { get { return this.to; } set { var old = this.to; this.to = value; RaisePropertyChanged("To", old, value); } }

        public PortKey ToPort { get { return this.toPort; } set { var old = this.toPort; this.toPort = value; RaisePropertyChanged("ToPort", old, value); } }

        /// <summary>Tells listeners that a property changed; nothing is raised when the value stayed equal.</summary>
        protected void RaisePropertyChanged(string pname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pname));
        }

        protected virtual void RaisePropertyChanged(string pname, object oldval, object newval)
        {
            if (Equals(oldval, newval))
                return;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pname));
        }
    }
}
