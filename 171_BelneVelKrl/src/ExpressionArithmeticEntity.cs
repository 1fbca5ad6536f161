using System;
using BelneVel.Krl.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl
{
    /// <summary>
    /// One factor preceded by zero or more arithmetic operators, written as the operators then the
    /// factor, for example "-x" or "*3".
    /// </summary>
    public class ExpressionArithmeticEntity : KrlElement
    {
    // Attributes ---------------------------------------------
        public List<OperatorsArithmetic> Operators { get; private set; }
        public ExpressionFactor Factor { get; set; }

    // Constructors -------------------------------------------
        public ExpressionArithmeticEntity() {
            Operators = new List<OperatorsArithmetic>();
        }

        public ExpressionArithmeticEntity(ExpressionFactor factor) {
            Operators = new List<OperatorsArithmetic>();
            Factor = factor;
        }

        public ExpressionArithmeticEntity(ExpressionFactor factor, Module module) {
            Operators = new List<OperatorsArithmetic>();
            Factor = factor;
            Module = module;
        }

    // Functionality ------------------------------------------

        /// <summary>
        /// Casts the factor to constant and returns its value if it is a ConstantReal or a ConstantInteger.
        /// </summary>
        /// <returns>Returns the double value of the factor, if it is of the wanted type.</returns>
        /// <exception cref="InvalidOperationException">Thrown, if the factor or its constant, are of the wrong type.</exception>
        public double GetConstantDouble() {
            if (!(Factor is ExpressionFactorConstant)) {
                throw new InvalidOperationException("Could not retrieve uint, because the factor was not of type ExpressionFactorConstant.");
            }
            var factor = Factor as ExpressionFactorConstant;
            if (factor.Constant is ConstantReal) {
                return (factor.Constant as ConstantReal).Value;
            } else if (factor.Constant is ConstantInteger) {
                // An integer constant widens to double without loss.
                return (factor.Constant as ConstantInteger).Value;
            }

            throw new InvalidOperationException("Could not retrieve uint, because the constant was not of type ConstantInteger.");
        }

        /// <summary>
        /// Casts the factor to constant and returns its value if it is a ConstantInteger.
        /// </summary>
        /// <returns>Returns the Int value of the factor, if it is of the wanted type.</returns>
        /// <exception cref="InvalidOperationException">Thrown, if the factor or its constant, are of the wrong type.</exception>
        public int GetConstantInt() {
            if (!(Factor is ExpressionFactorConstant)) {
                throw new InvalidOperationException("Could not retrieve uint, because the factor was not of type ExpressionFactorConstant.");
            }
            var factor = Factor as ExpressionFactorConstant;
            if (!(factor.Constant is ConstantInteger)) {
                throw new InvalidOperationException("Could not retrieve uint, because the constant was not of type ConstantInteger.");
            }
            return (factor.Constant as ConstantInteger).Value;
        }

        public DataType GetDataType() {
            return GetDataType(null);
        }

        /// <summary>
        /// Retrieves the data type of the ArithmeticEntity, depending on the factors type.
        /// </summary>
        /// <param name="expectedType"></param>
        /// <returns>Returns the assumed return type of this, or DataType.Unknown in case of no assumption could be made.</returns>
        public DataType GetDataType(DataType expectedType) {
            var factorConstant = Factor as ExpressionFactorConstant;
            if (factorConstant != null) {
                if (factorConstant.Constant is ConstantBool) {
                    return new BaseDataType(BaseTypeEnum.Bool);
                } else if (factorConstant.Constant is ConstantInteger) {
                    return new BaseDataType(BaseTypeEnum.Integer);
                } else if (factorConstant.Constant is ConstantCharacter) {
                    return new BaseDataType(BaseTypeEnum.Char);
                } else if (factorConstant.Constant is ConstantReal) {
                    return new BaseDataType(BaseTypeEnum.Real);
                } else if (factorConstant.Constant is ConstantString) {
                    // String constants are reported as CHAR, the same as single characters.
                    return new BaseDataType(BaseTypeEnum.Char);
                } else if (factorConstant.Constant is ConstantEnum) {
                    var enumConst = factorConstant.Constant as ConstantEnum;
                    // Module must be set here, or a NullReferenceException follows; the second
                    // lookup repeats the first with the same arguments.
                    var found = Module.GetEnumerationByMember(enumConst.Value, expectedType) ?? Module.GetEnumerationByMember(enumConst.Value, expectedType);
                    return found != null ? new CustomDataType(found.Name, KnownCustomTypes.Enum) : DataType.Unknown;
                } else if (factorConstant.Constant is ConstantAggregate) {
                    var aggregate = (ConstantAggregate)factorConstant.Constant;
                    // An aggregate has no type of its own, so one can only be given when an
                    // expected type that accepts it is known.
                    if (expectedType != null && !expectedType.Equals(DataType.Unknown)) {
                        if (expectedType.IsAssignableFrom(aggregate)) {
                            return expectedType;
                        } else {
                            return DataType.Unknown;
                        }
                    } else {
                        return DataType.Unknown;
                    }
                }
            }

            var factorCall = Factor as ExpressionFactorCall;
            if (factorCall != null) {
                var calledFunction = GetFunction(factorCall);
                return calledFunction?.Type ?? DataType.Unknown;
            }
            
            var factorId = Factor as ExpressionFactorId;
            if (factorId != null)
            {
                // A reference that is not resolved yet yields Unknown rather than throwing.
                if (factorId.IdReference == null || factorId.IdReference.Module == null)
                {
                    // there exists an id reference, but it is not known (yet)
                    return DataType.Unknown;
                }
                // For a path such as a.b.c, the type of the last element is used; a plain id uses
                // its own type.
                if(factorId.IdReference.Path.Count == 0)
                {
                    return factorId.IdReference.GetDataType();
                }
                return factorId.IdReference.Path.Last().GetDataType();
            }
            
            var factorExpression = Factor as ExpressionFactorExpression;
            if(factorExpression != null)
            {
                // A parenthesised sub-expression needs its own Module, or GetResultingType throws.
                return factorExpression.Expr.GetResultingType(expectedType);
            }
            return DataType.Unknown;
        }

        /// <summary>
        /// Casts the factor to an id expression and returns its id reference, if it is an ExpressionFactorId.
        /// </summary>
        /// <returns>Returns the id reference of the factor, if it is of the wanted type.</returns>
        /// <exception cref="InvalidOperationException">Thrown, if the factor is of the wrong type.</exception>
        public IdReference GetIdReference() {
            if (!(Factor is ExpressionFactorId)) {
                throw new InvalidOperationException("Could not retrieve id reference, because the factor was not of type ExpressionFactorId.");
            }
            return (Factor as ExpressionFactorId).IdReference;
        }

        public bool IsConstantInt() {
            return Factor is ExpressionFactorConstant && ((Factor as ExpressionFactorConstant).Constant is ConstantInteger);
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var stb = new System.Text.StringBuilder();
            // Each operator is written with no spaces; the operator list may be empty for a
            // leading entity.
            foreach (var operatorsArithmetic in Operators)
            {
                switch (operatorsArithmetic)
                {
                    case OperatorsArithmetic.Plus:
                        stb.Append("+");
                        break;
                    case OperatorsArithmetic.Minus:
                        stb.Append("-");
                        break;
                    case OperatorsArithmetic.Multiply:
                        stb.Append("*");
                        break;
                    case OperatorsArithmetic.Division:
                        stb.Append("/");
                        break;
                    case OperatorsArithmetic.MatrixMultiply:
                        stb.Append(":");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            stb.Append(Factor.ToKrl(version, indentationCounter));
            return stb.ToString();
        }

        /// <summary>
        /// If the expression is a function call, retrieves the called function.
        /// </summary>
        /// <param name="call">Expression that might be a function call.</param>
        /// <returns>Returns the called function, if one could be found.</returns>
        private Function GetFunction(ExpressionFactorCall call) {
            return call?.Call?.GetCalledFunction();
        }
    }
}
