/*
 * Leaves the parent unchanged and instead returns a transporter holding the circular motion, so
 * the help point's child nodes know which motion they belong to. Circ, SplCirc and SplCircRel are
 * each handled.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCircHelpPoint : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var circParent = parent as Circ;
            if (circParent != null)
            {
                return new CircHelpPointTransporter { Circ = circParent };
            }

            var splCirc = parent as SplCirc;
            if (splCirc != null)
            {
                return new CircHelpPointTransporter { SplCirc = splCirc };
            }

            var splCircRel = parent as SplCircRel;
            if (splCircRel != null)
            {
                return new CircHelpPointTransporter { SplCircRel = splCircRel };
            }

            return base.Transform(tree, parent);
        }

        /// <summary>
        /// A carrier object. Each transporter returned above has exactly one property set, and the
        /// other two stay null.
        /// </summary>
        public class CircHelpPointTransporter
        {
            public Circ Circ { get; set; }
            public SplCirc SplCirc { get; set; }
            public SplCircRel SplCircRel { get; set; }
        }
    }
}
