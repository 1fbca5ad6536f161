/*
 * Public entry point that turns KRL expression nodes into evaluation processors for a target type,
 * given either as a KRL data type or as a CLR Type. Each overload only picks a typed evaluator and
 * forwards the node to it. Typed evaluators get this instance back, so nested parts can be
 * dispatched again. Scalar and enumeration evaluators are created once and shared, while structure
 * and array evaluators are created anew for every request. Geometric expressions and operands
 * always go to a structure evaluator.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using Frame = BelneVel.KrlInterpreter.MotionExecution.Types.Frame;
using Structure = BelneVel.KrlInterpreter.Memory.Structure;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    public class Evaluator : IEvaluator
    {
        private readonly BooleanEvaluator booleanEvaluator;
        private readonly DoubleEvaluator doubleEvaluator;
        private readonly IntegerEvaluator integerEvaluator;
        private readonly CharEvaluator charEvaluator;
        private readonly StringEvaluator stringEvaluator;
        private readonly EnumerationEvaluator enumerationEval;
        /// <summary>
        /// A second integer evaluator, built with the extra true flag, is returned for int?
        /// requests and is kept separate from the plain int one.
        /// </summary>
        private readonly IntegerEvaluator nullableIntegerEvaluator;

        public Evaluator()
        {
            // Every evaluator gets this instance so it can call back for operands of another type,
            // as the char evaluator does for additions.
            integerEvaluator = new IntegerEvaluator(this);
            nullableIntegerEvaluator = new IntegerEvaluator(this, true);
            doubleEvaluator = new DoubleEvaluator(this);
            booleanEvaluator = new BooleanEvaluator(this);
            enumerationEval = new EnumerationEvaluator(this);
            charEvaluator = new CharEvaluator(this);
            stringEvaluator = new StringEvaluator(this);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlExpression expression, IKrlDataType type)
        {
            // The node's static type picks the matching overload on the typed evaluator, so
            // expressions, logical expressions and additions each reach their own method.
            return GetEvaluatorForType(type).CreateEvaluation(expression);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlExpression expression, Type type)
        {
            return GetEvaluatorForType(type).CreateEvaluation(expression);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression, IKrlDataType type)
        {
            return GetEvaluatorForType(type).CreateEvaluation(logicalExpression);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression, Type type)
        {
            return GetEvaluatorForType(type).CreateEvaluation(logicalExpression);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlAddition addition, IKrlDataType type)
        {
            return GetEvaluatorForType(type).CreateEvaluation(addition);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlAddition addition, Type type)
        {
            return GetEvaluatorForType(type).CreateEvaluation(addition);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlGeometricExpression expression, IKrlDataType type)
        {
            // A new structure evaluator is built from the KRL type on every call, whatever that
            // type is.
            return CreateStructureEvaluator(type).CreateEvaluation(expression);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlGeometricExpression expression, Type type)
        {
            return CreateStructureEvaluator(type).CreateEvaluation(expression);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlGeometricOperand geometricOperand, IKrlDataType type)
        {
            return CreateStructureEvaluator(type).CreateEvaluation(geometricOperand);
        }

        public IEvaluateProcessor CreateEvaluation(IKrlGeometricOperand geometricOperand, Type type)
        {
            return CreateStructureEvaluator(type).CreateEvaluation(geometricOperand);
        }

        private StructureEvaluator CreateStructureEvaluator(IKrlDataType type)
        {
            return new StructureEvaluator(this, type);
        }

        private StructureEvaluator CreateStructureEvaluator(Type type)
        {
            // The Type must map to a structure. For int, bool or any other non-structure type,
            // casting the returned evaluator throws InvalidCastException.
            return (StructureEvaluator)GetEvaluatorForType(type);
        }

        private ITypedEvaluator GetEvaluatorForType(Type type)
        {
            // Exact type checks come first, so int and int? get different evaluators even though
            // both are integers.
            if (type == typeof(int))
            {
                return integerEvaluator;
            }

            if (type == typeof(int?))
            {
                return nullableIntegerEvaluator;
            }

            if (type == typeof(double))
            {
                return doubleEvaluator;
            }

            if (type == typeof(bool))
            {
                return booleanEvaluator;
            }

            if (type == typeof(char))
            {
                return charEvaluator;
            }

            if (type == typeof(string))
            {
                return stringEvaluator;
            }

            // Any class that implements IStructure reaches this branch, not just the listed motion
            // types. GetDataType then supplies its KRL type.
            if (typeof(IStructure).IsAssignableFrom(type))
            {
                return new StructureEvaluator(this, GetDataType(type));
            }

            // Structures are checked before arrays, so a type that implements both interfaces is
            // treated as a structure.
            if (typeof(IArray).IsAssignableFrom(type))
            {
                return new ArrayEvaluator(this);
            }

            if (type == typeof(EnumValue))
            {
                return enumerationEval;
            }

            // Any other type, including CLR enums, raises NotSupportedException.
            throw new NotSupportedException(string.Format("The type {0} is not supported yet.", type));
        }

        private IKrlDataType GetDataType(Type type)
        {
            if (type == typeof(Frame))
            {
                return BaseDataType.Frame;
            }
            if (type == typeof(MotionExecution.Types.Pos))
            {
                return BaseDataType.Pos;
            }
            if (type == typeof(MotionExecution.Types.E6Pos))
            {
                return BaseDataType.E6Pos;
            }
            if (type == typeof(MotionExecution.Types.Axis))
            {
                return BaseDataType.Axis;
            }
            if (type == typeof(MotionExecution.Types.E6Axis))
            {
                return BaseDataType.E6Axis;
            }
            if (type == typeof(MotionExecution.Types.E3Pos))
            {
                return BaseDataType.E3Pos;
            }
            if (type == typeof(MotionExecution.Types.E3Axis))
            {
                return BaseDataType.E3Axis;
            }
            // Structure types not listed here yield null, which is then passed on as the structure
            // evaluator's data type.
            return null;
        }

        private ITypedEvaluator GetEvaluatorForType(IKrlDataType type)
        {
            // Built-in KRL types are switched on their base kind. LOAD counts as a structure
            // alongside the frame, position and axis kinds.
            var baseDataType = type as BaseDataType;
            if (baseDataType != null)
            {
                switch (baseDataType.Type)
                {
                    case BaseTypeEnum.Bool:
                        return booleanEvaluator;
                    case BaseTypeEnum.Integer:
                        return integerEvaluator;
                    case BaseTypeEnum.Real:
                        return doubleEvaluator;
                    case BaseTypeEnum.Char:
                        return charEvaluator;
                    case BaseTypeEnum.String:
                        return stringEvaluator;
                    case BaseTypeEnum.Frame:
                    case BaseTypeEnum.Pos:
                    case BaseTypeEnum.E3Pos:
                    case BaseTypeEnum.E6Pos:
                    case BaseTypeEnum.Axis:
                    case BaseTypeEnum.E3Axis:
                    case BaseTypeEnum.E6Axis:
                    case BaseTypeEnum.LOAD:
                        return new StructureEvaluator(this, type);
                    default:
                        // A base kind that matches no case throws ArgumentOutOfRangeException.
                        throw new ArgumentOutOfRangeException();
                }
            }
            if (type is IKrlArrayType)
            {
                return new ArrayEvaluator(this);
            }
            var customDataType = type as CustomDataType;
            if (customDataType != null)
            {
                // A custom type declared as an enumeration uses the shared enumeration evaluator.
                // Any other custom type becomes a structure built from that declaration.
                return customDataType.IsEnum()
                           ? enumerationEval
                           : new StructureEvaluator(this, customDataType);
            }
            throw new NotSupportedException("The type " + type.GetName() + " is not supported yet.");
        }
    }
}
