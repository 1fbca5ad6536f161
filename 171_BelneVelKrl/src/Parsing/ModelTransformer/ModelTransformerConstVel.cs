/*
 * Creates a ConstVel whose type was fixed in the constructor. It places the ConstVel in a
 * statement container or in a spline's entry list.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerConstVel : BaseModelTransformer
    {
        /// <summary>
        /// One transformer instance serves one ConstVelType, and that value is copied onto every
        /// ConstVel it creates.
        /// </summary>
        protected readonly ConstVelType ConstVelType;

        public ModelTransformerConstVel(ConstVelType constVelType)
        {
            ConstVelType = constVelType;
        }

        public override object Transform(CommonTree tree, object parent)
        {
            // A statement container is tested first, so a parent that is also a Spline or
            // SplinePtp is treated as a container.
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var constVel = new ConstVel();
                constVel.Type = ConstVelType;
                statementContainer.AddStatement(constVel);
                return constVel;
            }

            // For Spline and SplinePtp, the new ConstVel is appended to Entries instead of being
            // added as a statement.
            var spline = parent as Spline;
            if (spline != null)
            {
                var constVel = new ConstVel();
                constVel.Type = ConstVelType;
                spline.Entries.Add(constVel);
                return constVel;
            }

            var splinePtp = parent as SplinePtp;
            if (splinePtp != null)
            {
                var constVel = new ConstVel();
                constVel.Type = ConstVelType;
                splinePtp.Entries.Add(constVel);
                return constVel;
            }

            return base.Transform(tree, parent);
        }
    }
}
