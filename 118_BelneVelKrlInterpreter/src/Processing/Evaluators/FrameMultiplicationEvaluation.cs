/*
 * Multiplies a sequence of frame-valued operands, such as positions, left to right into one frame.
 * TryGetValue evaluates every child in order, converts each result to a concrete Frame, multiplies
 * them and caches the product. Later calls then return the cached product without touching the
 * children again. If any child cannot produce a value yet, nothing is cached, and the next call
 * starts over with the first child.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using Frame = BelneVel.KrlInterpreter.MotionExecution.Types.Frame;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class FrameMultiplicationEvaluation : IEvaluateProcessor
    {
        private readonly IList<IEvaluateProcessor> children;
        /// <summary>
        /// calculated and calculatedResult are set together, and only after a full successful pass.
        /// </summary>
        private bool calculated;
        private object calculatedResult;

        public FrameMultiplicationEvaluation(IList<IEvaluateProcessor> children, IKrlNode expression)
        {
            Expression = expression;
            this.children = children;
        }

        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (calculated)
            {
                value = calculatedResult;
                return true;
            }

            var operandResults =new List<object>(children.Count);
            foreach (var eye in children)
            {
                object operand;
                if (!eye.TryGetValue(callResolver, memoryAccess, requester, out operand))
                {
                    value = null;
                    return false;
                }


                operandResults.Add(operand);
            }

            // Every child result must implement IFrame, or the Cast throws InvalidCastException.
            var frameResults = operandResults.Cast<MotionExecution.IFrame>().Select(ConvertToFrame).ToArray();
            calculatedResult = MultiplyFrames(frameResults);
            calculated = true;

            value = calculatedResult;
            return true;
        }

        public IKrlNode Expression { get; }


        public override string ToString()
        {
            return calculated
                       ? $"FrameMultiplicationEvaluation -> Expression: {Expression?.ToKrl()}, Result: {calculatedResult}"
                       : "FrameMultiplicationEvaluation -> Expression: " + Expression?.ToKrl() + ", NotCalculated";
        }

        private static Frame ConvertToFrame(MotionExecution.IFrame obj)
        {
            var frame = obj as Frame;
            if (frame != null)
            {
                return frame;
            }

            //Casting to another Frame implementation:
            var targetFrame = CreateBestMatchingFrameInstance(obj);
            // Values that implement IFrame but are not Frame objects must also be IStructure,
            // since their content is carried into the new instance through this cast.
            Structure.ExchangeStructureContent(targetFrame, (IStructure)obj);
            return targetFrame;
        }

        private static Frame CreateBestMatchingFrameInstance(MotionExecution.IFrame obj)
        {
            // The first match wins, in the order E6Pos, E3Pos, Pos, then a plain Frame.
            if (obj is MotionExecution.IE6Pos)
            {
                return new MotionExecution.Types.E6Pos();
            }
            if (obj is MotionExecution.IE3Pos)
            {
                return new MotionExecution.Types.E3Pos();
            }
            if (obj is MotionExecution.IPos)
            {
                return new MotionExecution.Types.Pos();
            }
            return new Frame();
        }

        private static object MultiplyFrames(IList<Frame> frames)
        {
            // At least one frame is needed. The product is built as ((A * B) * C), keeping the
            // written order of the operands.
            Frame result = frames[0];
            foreach (var frame in frames.Skip(1))
            {
                result = result * frame;
            }
            return result;
        }
    }
}
