/*
 * Helpers for the interpreter: a typed dictionary lookup, an evaluation shortcut that takes its
 * resolver, memory and requester from an interpreter context, and two clean-up steps for leaving a
 * function, namely removing its local interrupts and resuming default motion.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;

	internal static class ProcessingExtensions
	{
		/// <summary>
		/// A missing key yields default(T) and false; a present value of another type makes the
		/// cast throw InvalidCastException.
		/// </summary>
		public static bool TryGetValue<T>(this IReadOnlyDictionary<string, object> dictionary, string key, out T value)
		{
			if (dictionary.TryGetValue(key, out object objectValue))
			{
				value = (T)objectValue;
				return true;
			}

			value = default(T);
			return false;
		}

		public static bool TryGetValue(this IEvaluateProcessor evaluation, IInterpreterContext context, out object value)
			=> evaluation.TryGetValue(context.CallResolver, context.MemoryAccess, context.InterpreterRequester, out value);

		public static void RemoveLocalInterrupts(this IInterpreterContext context, bool deactivateAdvanceRunStop)
		{
			if (context == null || context.FunctionStack.Type == Stacks.FunctionType.Main)
			{
				return;
			}

			// Takes only non-global interrupts owned by the current function stack. ToList copies
			// them, so the removal loop runs over a copy rather than over Interrupts itself.
			var interrupts = context.InterruptManager.Interrupts.Values
				.Where(c => !c.IsGlobal && c.FunctionStack == context.FunctionStack).ToList();
			if (interrupts.Count > 0)
			{
				// Unless advance-run stop is deactivated, queued motion is completed before the
				// interrupts are removed.
				if (!deactivateAdvanceRunStop)
				{
					context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
				}

				foreach (var interrupt in interrupts)
				{
					context.InterruptManager.RemoveInterrupt(interrupt.Priority);
				}
			}
		}

		public static void ResumesDefaultMotionIfNecessary(this IInterpreterContext context)
		{
			if (context == null || !context.FunctionStack.ResumeDefaultMotionOnExit)
			{
				return;
			}

			// Default motion is resumed before the path is continued.
			context.MotionQueue.ResumeDefaultMotion();
			context.MotionExecution.ContinuePath();
		}

	}

}
