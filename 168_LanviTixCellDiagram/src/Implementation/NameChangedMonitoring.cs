/*
 * Invokes a callback whenever the node's simulation component reports a change to its Name
 * property; nodes whose visual object is not an ISimComponent are never watched.
 */
using System;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.Implementation
{
    public class NameChangedMonitoring
    {
        private readonly Action action;
        private readonly INode node;

        public NameChangedMonitoring(INode node, Action action)
        {
            this.node = node;
            this.action = action;
        }

        public void SubscribeToObjectChanged()
        {
            if (node?.VisualObject is ISimComponent component)
            {
                // Each call creates a new monitor that is neither kept nor unsubscribed, so
                // calling twice delivers the callback twice per rename.
                var monitor = new PropertyMonitor(component);
                monitor.PropertyChanged += Monitor_OnPropertyChanged;
            }
        }

        private void Monitor_OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            if (e.Property.Name == "Name")
            {
                action?.Invoke();
            }
        }
    }
}
