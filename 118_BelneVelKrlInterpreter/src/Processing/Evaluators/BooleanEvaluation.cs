/*
 * Compares two already typed operand evaluations with one equality or ordering operator and yields
 * a boxed bool. TryGetValue asks the left child evaluation for its value first, then the right
 * one. If either cannot deliver yet, it returns false and the comparison is tried again on a later
 * call. Once both values are present, Evaluate dispatches on the operator to one of six static
 * helpers, each of which branches on the operand data types fixed at construction and unboxes the
 * values to match. The first result is cached, so later calls return it without touching the
 * children or memory again.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class BooleanEvaluation : IEvaluateProcessor
    {
        /// <summary>
        /// The data types are taken as given by the creator and decide which unboxing casts are
        /// used, so they must match the runtime types of the child values; an unboxing cast to int
        /// fails on a boxed double, for example.
        /// </summary>
        private readonly IKrlDataType leftType;
        private readonly IEvaluateProcessor leftEvaluation;
        private readonly IKrlDataType rightType;
        private readonly IEvaluateProcessor rightEvaluation;
        private readonly EqualityOperatorType operatorType;
        /// <summary>
        /// Set once a result exists; together with finalValue it makes the comparison compute at
        /// most once, even if memory changes afterwards.
        /// </summary>
        private bool finalCalculateDone;
        private object finalValue;

        public BooleanEvaluation(IKrlNode expression, IKrlDataType leftType, IEvaluateProcessor leftEvaluation, IKrlDataType rightType, IEvaluateProcessor rightEvaluation, EqualityOperatorType operatorType)
        {
            this.Expression = expression;
            this.leftType = leftType;
            this.leftEvaluation = leftEvaluation;
            this.rightType = rightType;
            this.rightEvaluation = rightEvaluation;
            this.operatorType = operatorType;
            this.finalCalculateDone = false;
            this.finalValue = null;
        }

        /// <summary>
        /// Returns false, with value null, while an operand is not yet available, and the caller
        /// retries. Because the left side is asked first, a pending left operand means the right
        /// one is not asked at all on that call.
        /// </summary>
        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (this.finalCalculateDone)
            {
                value = this.finalValue;
                return true;
            }

            value = null;

            if (!this.leftEvaluation.TryGetValue(callResolver, memoryAccess, requester, out var leftValue))
            {
                return false;
            }

            if (!this.rightEvaluation.TryGetValue(callResolver, memoryAccess, requester, out var rightValue))
            {
                return false;
            }

            // An exception from a type-specific helper escapes here before the flag is set, so a
            // failing comparison is not cached.
            this.finalValue = Evaluate(this.leftType, leftValue, this.rightType, rightValue, this.operatorType);
            this.finalCalculateDone = true;
            value = this.finalValue;

            return true;
        }

        public IKrlNode Expression { get; }

        /// <summary>
        /// Shows the cached result once computed, otherwise NotCalculated; a null Expression gives
        /// empty expression text.
        /// </summary>
        public override string ToString()
        {
            return this.finalCalculateDone
                ? $"BooleanEvaluation -> Expression: {this.Expression?.ToKrl()}, Result: {finalValue}"
                : "BooleanEvaluation -> Expression: " + this.Expression?.ToKrl() + ", NotCalculated";
        }

        /// <summary>
        /// Checks are ordered by the left type; for a bool on the left, the right value is also
        /// unboxed as bool. Mixed int and real compare after the int is widened to double, so 3 =
        /// 3.0 is true.
        /// </summary>
        private static bool EvaluateEqual(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue)
        {
            if (leftType.IsBool())
            {
                return (bool)leftValue == (bool)rightValue;
            }

            if (leftType.IsInt())
            {
                if (rightType.IsInt())
                {
                    return (int)leftValue == (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (int)leftValue == (double)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.Real))
            {
                if (rightType.IsInt())
                {
                    return (double)leftValue == (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (double)leftValue == (double)rightValue;
                }
            }

            // A character compares with an integer by its character code: 'A' against 65 widens
            // the char to 65 and yields true.
            if (leftType.Equals(BaseDataType.Char))
            {
                if (rightType.IsInt())
                {
                    return (char)leftValue == (int)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.String))
            {
                if (rightType.IsInt() || rightType.Equals(BaseDataType.Char))
                {
                    // A string constant equals a character or character code only when it is that
                    // one character, so "A" = 65 is true and "AB" = 65 is false.
                    return (string)leftValue == Convert.ToChar(rightValue).ToString();
                }
            }

            // Char arrays are compared as strings, so two arrays are equal when their text
            // matches, and a plain string value can stand on either side.
            if (leftType.IsCharArray() && rightType.IsCharArray())
            {
                return CompareCharArrays(leftValue, rightValue);
            }

            // Any combination not matched above uses the left value's Equals; for boxed primitives
            // that is true only when both have the same runtime type, so a boxed int 65 does not
            // equal a boxed char 'A'.
            return leftValue.Equals(rightValue);
        }

        /// <summary>
        /// Accepts either an array memory value, read as a string through GetValue&lt;string&gt;,
        /// or a value that already is a string; anything else fails the cast in GetStringValue.
        /// </summary>
        private static bool CompareCharArrays(object leftValue, object rightValue)
        {
            string leftString = GetStringValue(leftValue);
            string rightString = GetStringValue(rightValue);
            return leftString == rightString;

            string GetStringValue(object value)
            {
                var memoryValue = value as IArray;
                if (memoryValue != null)
                {
                    return memoryValue.GetValue<string>();
                }

                return (string)value;
            }
        }

        /// <summary>
        /// Bool, int and real pairs use != directly, with the same widening of int to double as
        /// EvaluateEqual, so 2 &lt;&gt; 2.5 is true.
        /// </summary>
        private static bool EvaluateNotEqual(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue)
        {
            if (leftType.IsBool())
            {
                return (bool)leftValue != (bool)rightValue;
            }

            if (leftType.IsInt())
            {
                if (rightType.IsInt())
                {
                    return (int)leftValue != (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (int)leftValue != (double)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.Real))
            {
                if (rightType.IsInt())
                {
                    return (double)leftValue != (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (double)leftValue != (double)rightValue;
                }
            }

            // Types not handled above, including char and char arrays, are compared the same way
            // equality compares them.
            return !EvaluateEqual(leftType, leftValue, rightType, rightValue);
        }

        /// <summary>
        /// Ordering is defined here for numeric operands. A bool on the left is rejected with an
        /// EvaluationException naming the operator, whatever the right type is. Mixed int and real
        /// compare after widening, so 2 &lt; 2.5 is true.
        /// </summary>
        private static bool EvaluateLess(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue)
        {
            if (leftType.IsBool())
            {
                throw new EvaluationException("Operator < not allowed for bool values.");
            }

            if (leftType.IsInt())
            {
                if (rightType.IsInt())
                {
                    return (int)leftValue < (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (int)leftValue < (double)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.Real))
            {
                if (rightType.IsInt())
                {
                    return (double)leftValue < (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (double)leftValue < (double)rightValue;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Same structure as EvaluateLess with &lt;=; 3 &lt;= 3.0 widens to 3.0 &lt;= 3.0 and
        /// yields true.
        /// </summary>
        private static bool EvaluateLessOrEqual(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue)
        {
            if (leftType.IsBool())
            {
                throw new EvaluationException("Operator <= not allowed for bool values.");
            }

            if (leftType.IsInt())
            {
                if (rightType.IsInt())
                {
                    return (int)leftValue <= (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (int)leftValue <= (double)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.Real))
            {
                if (rightType.IsInt())
                {
                    return (double)leftValue <= (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (double)leftValue <= (double)rightValue;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Same structure as EvaluateLess with &gt;; a bool on the left is rejected before any
        /// unboxing happens.
        /// </summary>
        private static bool EvaluateGreater(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue)
        {
            if (leftType.IsBool())
            {
                throw new EvaluationException("Operator > not allowed for bool values.");
            }

            if (leftType.IsInt())
            {
                if (rightType.IsInt())
                {
                    return (int)leftValue > (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (int)leftValue > (double)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.Real))
            {
                if (rightType.IsInt())
                {
                    return (double)leftValue > (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (double)leftValue > (double)rightValue;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Same structure as EvaluateLess with &gt;=; 2.5 &gt;= 2 widens the int to 2.0 and yields
        /// true.
        /// </summary>
        private static bool EvaluateGreaterOrEqual(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue)
        {
            if (leftType.IsBool())
            {
                throw new EvaluationException("Operator >= not allowed for bool values.");
            }

            if (leftType.IsInt())
            {
                if (rightType.IsInt())
                {
                    return (int)leftValue >= (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (int)leftValue >= (double)rightValue;
                }
            }

            if (leftType.Equals(BaseDataType.Real))
            {
                if (rightType.IsInt())
                {
                    return (double)leftValue >= (int)rightValue;
                }

                if (rightType.Equals(BaseDataType.Real))
                {
                    return (double)leftValue >= (double)rightValue;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps the parsed operator to its helper. EqualityOperatorType.None and any unknown value
        /// end in ArgumentOutOfRangeException, which BooleanEvaluator avoids by building this class
        /// only for operators other than None.
        /// </summary>
        private static bool Evaluate(IKrlDataType leftType, object leftValue, IKrlDataType rightType, object rightValue, EqualityOperatorType operatorType)
        {
            switch (operatorType)
            {
                case EqualityOperatorType.Equal:
                    return EvaluateEqual(leftType, leftValue, rightType, rightValue);

                case EqualityOperatorType.NotEqual:
                    return EvaluateNotEqual(leftType, leftValue, rightType, rightValue);

                case EqualityOperatorType.Less:
                    return EvaluateLess(leftType, leftValue, rightType, rightValue);

                case EqualityOperatorType.LessEqual:
                    return EvaluateLessOrEqual(leftType, leftValue, rightType, rightValue);

                case EqualityOperatorType.Greater:
                    return EvaluateGreater(leftType, leftValue, rightType, rightValue);

                case EqualityOperatorType.GreaterEqual:
                    return EvaluateGreaterOrEqual(leftType, leftValue, rightType, rightValue);

                default:
                    throw new ArgumentOutOfRangeException("operatorType", $"Unknown operator type {operatorType} could not be processed.");
            }
        }
    }
}
