/*
 * Event data that hands the affected tree node's view model to handlers.
 */
namespace BelneVel.WorkOnline.View
{
    using System;

    using BelneVel.WorkOnline.ViewModel;

    public class NodeEventArgs : EventArgs
    {
        public NodeViewModel ViewModel { get; private set; }

        public NodeEventArgs(NodeViewModel nodeViewModel)
        {
            this.ViewModel = nodeViewModel;
        }
    }
}
