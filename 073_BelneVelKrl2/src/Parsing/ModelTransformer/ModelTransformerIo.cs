using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Io = BelneVel.Krl2.ObjectModel.Io;
    /// <summary>
    /// Transforms an IO Identifier like $OUT.
    /// </summary>
    internal class ModelTransformerIo : BaseModelTransformer
    {
        /// <summary>
        /// Transform an Id-Reference.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new reference.</param>
        /// <returns>The new reference.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            var signal = parent as Signal;
            if (signal != null)
            {
                Io io = new Io();

                // The signal side is chosen from the grammar node above this one: under "SignalTo"
                // it is the end of a range, otherwise the start.
                if (tree.Parent.Text.Equals("SignalTo", StringComparison.InvariantCultureIgnoreCase))
                {
                    signal.EndIo = io;
                }
                else
                {
                    signal.StartIo = io;
                }

                return io;
            }

            // Outside a signal the base transformer handles the identifier.
            return base.Transform(tree, parent);
        }
    }
}
