/*
 * Abstract base for the operands of a geometric expression. By default an operand is not an
 * aggregate, call or identifier reference: Is* returns false, Get* throws
 * InvalidOperationException, and TryGet* returns false with a null out value. Subclasses override
 * only the group of members for the kind they represent.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract class GeometricOperand : KrlElement, IKrlGeometricOperand
    {
        public virtual IKrlAggregate GetAggregate()
        {
            throw new InvalidOperationException("The current geometric operand does not represent an aggregate");
        }

        public virtual IKrlIdentifierReference GetIdentifierReference()
        {
            throw new InvalidOperationException("The current geometric operand does not represent an identifier reference");
        }

        public virtual bool IsIdentifierReference()
        {
            return false;
        }
        public virtual bool IsAggregate()
        {
            return false;
        }

        public virtual bool IsCall()
        {
            return false;
        }

        public virtual IKrlCall GetCall()
        {
            throw new InvalidOperationException("The current geometric operand does not represent an IKrlCall");
        }

        /// <summary>
        /// Subclasses that hold an identifier reference override this together with
        /// IsIdentifierReference and GetIdentifierReference.
        /// </summary>
        public virtual bool TryGetIdentifierReference(out IKrlIdentifierReference identifierReference)
        {
            identifierReference = null;
            return false;
        }
        public virtual bool TryGetAggregate(out IKrlAggregate aggregate)
        {
            aggregate = null;
            return false;
        }

        public virtual bool TryGetCall(out IKrlCall call)
        {
            call = null;
            return false;
        }
    }
}
