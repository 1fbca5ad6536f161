using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms a relative (LIN_REL).
    /// </summary>
    internal class ModelTransformerLinRel : BaseModelTransformer
    {
        /// <summary>
        /// Transform a relative movement.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new LIN.</param>
        /// <returns>The new LIN.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            var stmtList = parent as IStatementContainer;
            if (stmtList != null)
            {
                // Relative moves reuse the LIN model element and differ only by the relative flag.
                return stmtList.Add(new Lin { IsRelative = true });
            }

            // the else case
            Lin lin = (Lin)this.TransformerFallback<Lin>(tree, parent, (Action<Lin>)null);
            // The flag is set after the fallback because the fallback is given no initialiser.
            lin.IsRelative = true;
            return lin;
        }
    }
}
