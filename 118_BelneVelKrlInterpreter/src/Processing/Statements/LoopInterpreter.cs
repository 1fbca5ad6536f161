/*
 * Runs a Loop block by pushing its EndLoop marker and then its body onto the function stack.
 * Process returns PartiallyProcessed for the Loop, so the Loop stays unfinished while its body
 * runs; EndLoop itself completes without doing anything. PushStatement rebuilds the same layout
 * when execution is placed inside the loop.
 */
using System;
using System.Linq;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(Loop), typeof(EndLoop))]
    internal class LoopInterpreter : StatementInterpreter, IStackModifier
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (step.Statement is EndLoop)
            {
                return StatementProcessResult.CompletelyProcessed;
            }

            var loop = step.Statement as Loop;
            if (loop == null)
            {
                throw new ArgumentException("Statement must be a Loop statement.");
            }

            context.FunctionStack.Push(loop.EndLoop);
            // The body is reversed so that its first statement lands on top of the stack and runs
            // first.
            context.FunctionStack.Push(loop.Statements.Reverse());

            return StatementProcessResult.PartiallyProcessed;
        }

        public void PushStatement(IKrlNode statement, IStackModificationContext context)
        {
            var loop = statement as Loop;
            if (loop == null)
            {
                throw new ArgumentException("Statement must be a Loop statement.");
            }

            // The loop itself is pushed beneath its EndLoop so the stack matches the layout
            // Process leaves behind while the loop is still partially processed.
            context.FunctionStack.Push(loop);
            context.FunctionStack.Push(loop.EndLoop);
            context.PushUntilSelectedStatement(loop.Statements.Reverse());
        }
    }
}
