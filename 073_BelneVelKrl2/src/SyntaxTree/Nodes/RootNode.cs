/*
 * Virtual root of the syntax tree that occupies no text and turns each change notification into
 * its public Changed event.
 */
using Antlr.Runtime;
using System;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    [System.Diagnostics.DebuggerDisplay("Root")]
    internal class RootNode : VirtualSyntaxNode, IKrlSyntaxTree
    {
        public RootNode()
        {
        }

        public event EventHandler Changed;

        protected override void OnChanged()
        {
            RaiseChanged();
        }

        public override int Length
        {
            get
            {
                return 0;
            }
        }

        protected virtual void RaiseChanged()
        {
            // The handler is read into a local once, so the delegate that is checked is the same
            // one invoked.
            var handler = Changed;
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
