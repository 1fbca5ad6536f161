/*
 * Supplies the shared shape of an expression, left and right logical expressions plus an equality
 * operator, and default answers that treat it as empty: Is checks return false, TryGet methods
 * return false with a default value and Get methods throw. The parameterless GetResultingType
 * first looks for a type imposed by the surrounding node, a call argument, an assignment or a
 * return statement, and only when that gives nothing usable falls back to the subclass's
 * structural inference with a null expected type.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract class ExpressionBase : KrlNode, IKrlExpression
    {
        /// <summary>
        /// Operands are held as concrete LogicalExpression internally and exposed through the
        /// explicit interface members as IKrlLogicalExpression.
        /// </summary>
        internal LogicalExpression LeftOperand { get; set; }

        IKrlLogicalExpression IKrlExpression.LeftOperand => LeftOperand;

        internal LogicalExpression RightOperand { get; set; }

        IKrlLogicalExpression IKrlExpression.RightOperand => RightOperand;

        public IKrlEqualityOperator Operator { get; set; }

        public abstract IKrlDataType GetResultingType(IKrlDataType expectedType);

        public virtual double GetConstantDouble()
        {
            throw new InvalidOperationException("Could not retrieve a double form an empty expression.");
        }

        public virtual int GetConstantInteger()
        {
            throw new InvalidOperationException("Could not retrieve an integer value form an empty expression.");
        }

        public virtual string GetConstantString()
        {
            throw new InvalidOperationException("Could not retrieve a string value form an empty expression.");
        }

        public virtual IKrlIdentifierReference GetIdentifierReference()
        {
            throw new InvalidOperationException("Could not retrieve an identifier reference form an empty expression.");
        }

        public virtual bool IsConstantDouble()
        {
            return false;
        }

        public virtual bool IsCall()
        {
            return false;
        }

        public virtual bool IsConstantEnumeration()
        {
            return false;
        }

        public virtual bool IsConstantBoolean()
        {
            return false;
        }

        public virtual bool IsConstantInteger()
        {
            return false;
        }

        public virtual bool IsConstantString()
        {
            return false;
        }

        public virtual bool IsConstantAggregate()
        {
            return false;
        }

        public virtual bool IsIdentifierReference()
        {
            return false;
        }

        public virtual bool TryGetConstantInteger(out int value)
        {
            value = 0;
            return false;
        }

        public virtual bool TryGetConstantDouble(out double value)
        {
            value = 0.0;
            return false;
        }

        public virtual bool TryGetConstantString(out string value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetConstantBoolean(out bool value)
        {
            value = false;
            return false;
        }

        public virtual bool TryGetConstantEnumeration(out string value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetCall(out IKrlCall value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetIdentifierReference(out IKrlIdentifierReference value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetAggregate(out IKrlAggregate value)
        {
            value = null;
            return false;
        }

        /// <summary>
        /// A null or unknown context type defers to structural inference, so a known context type
        /// overrides what the operands say.
        /// </summary>
        public virtual IKrlDataType GetResultingType()
        {
            var typeFromContext = GetTypeFromContext();
            if (typeFromContext == null || typeFromContext.IsUnknown())
                return GetResultingType(null);

            return typeFromContext;
        }

        /// <summary>
        /// A subclass that does not override this is treated as having no content.
        /// </summary>
        public virtual bool IsEmptyExpression()
        {
            return true;
        }

        /// <summary>
        /// Applies only when this node is the assigned expression itself; an Int or Real value type
        /// wins, otherwise the target's type is used, taken from the last path segment when the
        /// target has a path.
        /// </summary>
        private IKrlDataType GetTypeFromAssignment(Assignment assignment)
        {
            if (Equals(assignment.Expression, this))
            {
                var type = assignment.Expression.GetDataType();

                if (type.IsInt() || type.IsReal())
                    return type;

                if (!assignment.IdReference.HasPath())
                    return assignment.IdReference.GetDataType();

                return assignment.IdReference.Path.Last().GetDataType();
            }

            return DataType.Unknown;
        }

        /// <summary>
        /// Looks this node up directly in the argument list, so an expression nested deeper inside
        /// an argument gets index -1 and Unknown; the parameter type is used only when the called
        /// function has at least index + 1 parameters.
        /// </summary>
        private IKrlDataType GetTypeFromCall(Call call)
        {
            var index = call.Arguments.IndexOf(this);
            if (index < 0)
                return DataType.Unknown;

            var calledFunction = call.GetCalledFunction();
            if (calledFunction != null && index < calledFunction.ParameterDefinitions.Count())
                return calledFunction.ParameterDefinitions[index].Type;

            return DataType.Unknown;
        }

        /// <summary>
        /// Checks Call before Assignment and Return, so an expression in a call's argument list is
        /// typed by the parameter even when the call itself sits in an assignment.
        /// </summary>
        private IKrlDataType GetTypeFromContext()
        {
            var call = this.GetParent<Call>();
            if (call != null)
                return GetTypeFromCall(call);

            var assignment = this.GetParent<Assignment>();
            if (assignment != null)
                return GetTypeFromAssignment(assignment);

            var returnStatement = this.GetParent<Return>();
            if (returnStatement != null)
                return GetTypeFromReturnStatement(returnStatement);

            return DataType.Unknown;
        }

        /// <summary>
        /// The enclosing function's declared return type, or Unknown outside a function.
        /// </summary>
        private IKrlDataType GetTypeFromReturnStatement(Return returnStatement)
        {
            return returnStatement.GetParent<Function>()?.Type ?? DataType.Unknown;
        }
    }
}
