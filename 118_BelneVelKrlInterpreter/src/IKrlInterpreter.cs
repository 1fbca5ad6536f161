/*
 * Public face of one KRL interpreter instance. It exposes the call and debug call stacks, memory,
 * interrupts, cyclic tasks, the motion queue and motion execution, timers, messages and comment
 * processors. Events fire when its state or its current wait changes. Execution comes in blocking
 * and Task-returning forms that take a cancellation token, some also taking a stopCondition
 * predicate over IInterpreterStep. Reset and SelectLine change where execution stands. The
 * interface is IDisposable, so its owner must dispose it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.KrlInterpreter.CommentProcessing;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.KrlInterpreter.Tracing;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter
{
	public interface IKrlInterpreter : IDisposable
	{
		/// <summary>
		/// CurrentWaitChanged carries WaitChangedEventArgs and pairs with CurrentWait. StateChanged
		/// is a plain EventHandler with no payload, so handlers must read State to learn the new
		/// value.
		/// </summary>
		event EventHandler<WaitChangedEventArgs> CurrentWaitChanged;

		event EventHandler StateChanged;

		ICallStack CallStack { get; }

		IWait CurrentWait { get; }

		ICommentProcessorManager CommentProcessors { get; }

		IDebugCallStack DebugCallStack { get; }

		/// <summary>
		/// A long counter, so the step count is not bounded by the int range.
		/// </summary>
		long ExecutedStepsCount { get; }

		IKrlFunction Function { get; }

		InterpreterType InterpreterType { get; }

		IInterruptManager InterruptManager { get; }

		ICyclicTaskManager CyclicTaskManager { get; }

		IMemoryManager MemoryManager { get; }

		IInterpreterMessages Messages { get; }

		IMotionExecution Motion { get; }

		IMotionQueue MotionQueue { get; }

		InterpreterExecutionState State { get; }

		ISystemCallManager SystemCallManager { get; }

		ITimers Timers { get; }

		InterpreterTimeSpan RunningTime { get; }

		Exception LastExecuteException { get; }

		IExecutionCustomization ExecutionCustomization { get; }

		void Execute(CancellationToken cancellationToken);

		/// <summary>
		/// The stopCondition predicate receives an IInterpreterStep and returns a bool.
		/// </summary>
		void Execute(CancellationToken cancellationToken, 
			Func<IInterpreterStep, bool> stopCondition);

		Task ExecuteAsync(CancellationToken cancellationToken);

		Task ExecuteAsync(CancellationToken cancellationToken, 
			Func<IInterpreterStep, bool> stopCondition);

		/// <summary>
		/// The motion-step and single-step variants take only a token. ExecuteMotionStepAsync is
		/// the only one of them with an overload that also takes a stop condition; the blocking
		/// ExecuteMotionStep and both single-step methods have none.
		/// </summary>
		void ExecuteMotionStep(CancellationToken cancellationToken);

		Task ExecuteMotionStepAsync(CancellationToken cancellationToken, 
			Func<IInterpreterStep, bool> stopCondition);

		Task ExecuteMotionStepAsync(CancellationToken cancellationToken);

		void ExecuteSingleStep(CancellationToken cancellationToken);

		Task ExecuteSingleStepAsync(CancellationToken cancellationToken);

		void Reset();

		void SelectLine(int line);
	}
}
