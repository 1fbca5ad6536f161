/*
 * Wraps the circular-motion parent of a help point in a CircHelpPointTransporter and returns it.
 * Circ, SCirc and SCircRel are tested in that order, and other parents defer to the base
 * transformer.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCircHelpPoint : BaseModelTransformer
    {
        /// <summary>
        /// As built by Transform, exactly one of the three properties is set and the other two stay
        /// null, so a consumer must check which one holds the parent.
        /// </summary>
        public class CircHelpPointTransporter
        {
            public Circ Circ { get; set; }
            public SCirc CircularSpline { get; set; }
            public SCircRel SplCircRel { get; set; }
        }

        public override object Transform(CommonTree tree, object parent)
        {
            Circ circ = parent as Circ;
            if (circ != null)
            {
                return new CircHelpPointTransporter { Circ = circ };
            }
            else
            {
                SCirc spc = parent as SCirc;
                if (spc != null)
                {
                    return new CircHelpPointTransporter { CircularSpline = spc };
                }
                else
                {
                    SCircRel splCircRel = parent as SCircRel;
                    if (splCircRel != null)
                    {
                        return new CircHelpPointTransporter { SplCircRel = splCircRel };
                    }
                }
            }
            return base.Transform(tree, parent);
        }
    }
}
