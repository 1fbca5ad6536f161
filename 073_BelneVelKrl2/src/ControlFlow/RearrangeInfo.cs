/*
 * Carries the constant side of a comparison and the two Range factories that ComputeValue uses
 * while solving for a variable. Operation keeps the original relation, and InvertedOperation
 * applies the mirrored one when rearranging flips the inequality, as with a negative factor.
 */
using System;

namespace BelneVel.Krl2.ControlFlow
{
    internal struct RearrangeInfo
    {
        #region Fields

        private readonly Func<int, Range> originalOperation;

        private readonly Func<int, Range> invertedOperation;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Both factories must be non-null. A default(RearrangeInfo) built without this constructor
        /// has null delegates, and calling Operation on it throws.
        /// </summary>
        public RearrangeInfo(int value, Func<int, Range> originalOperation, Func<int, Range> invertedOperation)
        {
            this.Value = value;
            this.originalOperation = originalOperation ?? throw new ArgumentNullException(nameof(originalOperation));
            this.invertedOperation = invertedOperation ?? throw new ArgumentNullException(nameof(invertedOperation));
        }

        #endregion

        #region Properties

        public int Value { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The Range result is wrapped as nullable so that callers can return it alongside their
        /// own null "not solvable" results.
        /// </summary>
        public Range? Operation(int value)
        {
            return this.originalOperation(value);
        }

        public Range? InvertedOperation(int value)
        {
            return this.invertedOperation(value);
        }

        #endregion
    }
}
