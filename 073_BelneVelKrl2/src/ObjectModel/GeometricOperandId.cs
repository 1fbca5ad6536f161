/*
 * Wraps one identifier reference as a geometric operand, so its identifier lookups, KRL text and
 * child elements all come from that single IdReference. The name and Id constructors both build an
 * IdReference and chain to the IdReference constructor. Clone deep-copies the reference and
 * attaches the copy to the new operand.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Collections.Generic;

    using Krl2.Contracts;
    using Krl2.Interfaces;

    internal class GeometricOperandId : GeometricOperand, IMultiElementLine
    {
        public GeometricOperandId(string name)
            : this(new IdReference(new Id(name)))
        {
        }

        public override object Clone()
        {
            var result = new GeometricOperandId { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
            // The copy is re-parented to the new operand so the cloned tree is self-contained.
            // With no reference set, the clone keeps IdReference null.
            var idReference = (IdReference)IdReference?.Clone();
            if (idReference != null)
            {
                result.IdReference = idReference;
                idReference.Parent = result;
            }

            return result;
        }

        public GeometricOperandId(Id id)
            : this(new IdReference(id))
        {
        }

        public GeometricOperandId(IdReference idRef)
        {
            IdReference = idRef;
        }

        public GeometricOperandId()
        {
        }

        /// <summary>
        /// The reference is the operand's only child element.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return IdReference;
        }

        public IdReference IdReference { get; set; }

        public override IKrlIdentifierReference GetIdentifierReference()
        {
            return IdReference;
        }

        public override bool IsIdentifierReference()
        {
            return IdReference != null;
        }

        public override string ToKrl(IFormatterContext context)
        {
            // The text is exactly the reference's text, so IdReference must be set before
            // formatting; the parameterless constructor leaves it null.
            return IdReference.ToKrl(context);
        }

        public override bool TryGetIdentifierReference(out IKrlIdentifierReference identifierReference)
        {
            identifierReference = IdReference;
            // The out value is null whenever this returns false.
            return IdReference != null;
        }
    }
}
