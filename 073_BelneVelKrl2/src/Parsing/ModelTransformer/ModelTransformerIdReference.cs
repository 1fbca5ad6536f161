/*
 * Supplies the IdReference that the children of a reference node attach to. An existing
 * IdReference or path part is reused as it is. Initializers get a new reference in Initialization
 * mode, bound to the module. MoveEmi fills its device name and then its file name. AnalogBase gets
 * a plain reference. All other parents go to base.Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerIdReference : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is IdReference)
            {
                return parent;
            }
            if (parent is IdReferencePathPart)
            {
                return parent;
            }
            if (parent is ArrayInitialization)
            {
                // Both initializer kinds mark the reference as an initialization access, which
                // distinguishes it from an ordinary read or write.
                var r = new IdReference { Module = Module, AccessMode = AccessMode.Initialization };
                ((ArrayInitialization)parent).IdReference = r;
                return r;
            }
            if (parent is AggregateComponent)
            {
                var r = new IdReference { Module = Module, AccessMode = AccessMode.Initialization };
                ((AggregateComponent)parent).IdReference = r;
                return r;
            }
            if (parent is MoveEmi)
            {
                var idr = new IdReference();
                var ex = new Expression(idr);
                // The first reference becomes the device name and the second the file name, each
                // wrapped in an Expression. The inner IdReference is returned so that it can be
                // filled in. Once both are set, control falls through to the later checks.
                if (((MoveEmi) parent).DeviceName == null)
                {
                    ((MoveEmi)parent).DeviceName = ex;
                    return idr;
                }
                if (((MoveEmi) parent).FileName == null)
                {
                    ((MoveEmi) parent).FileName = ex;
                    return idr;
                }
                //Fallback.
            }
            if (parent is AnalogBase)
            {
                ((AnalogBase)parent).IdReference = new IdReference();
                return ((AnalogBase)parent).IdReference;
            }

            return base.Transform(tree, parent);
        }
    }
}
