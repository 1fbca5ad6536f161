/*
 * Creates a ConstVel of the type fixed at construction and adds it as an entry of a spline block
 * or as a statement of a container; otherwise the typed fallback builds it with that type applied.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerConstVel : BaseModelTransformer
    {
        /// <summary>
        /// The same value applies to every node this instance builds.
        /// </summary>
        protected readonly VelocityType ConstVelType;

        public ModelTransformerConstVel(VelocityType constVelType)
        {
            this.ConstVelType = constVelType;
        }

        public override object Transform(CommonTree tree, object parent)
        {
            // Tested before the statement container, so a parent that is both takes the spline
            // path.
            var boundary = parent as ISplineBlockInternals;
            if (boundary != null)
            {
                var result = new ConstVel { Type = ConstVelType };
                boundary.AddEntry(result);
                return result;
            }

            var container = parent as IStatementContainer;
            if (container != null)
            {
                var result = new ConstVel { Type = ConstVelType };
                return container.Add(result);
            }

            return TransformerFallback<ConstVel>(tree, parent, x => x.Type = ConstVelType);
        }
    }
}
