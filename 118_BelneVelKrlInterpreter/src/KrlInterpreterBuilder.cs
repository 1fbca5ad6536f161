/*
 * Collects optional collaborators for one KRL function and turns them into an interpreter, filling
 * in defaults for anything not supplied. Start with ForFunction, chain the With methods in any
 * order, then call Build or BuildAndInitialize. Each With call overwrites the previous value and
 * returns the same builder.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlInterpreter
{
    public class KrlInterpreterBuilder
    {
        /// <summary>
        /// Returns the builder unchanged, so adding it to a chain does not change what Build
        /// produces.
        /// </summary>
        public KrlInterpreterBuilder WithDefaults()
        {
            return this;
        }

        public KrlInterpreterBuilder WithMemoryManager([NotNull] IMemoryManager memoryManager)
        {
            MemoryManager = memoryManager ?? throw new ArgumentNullException(nameof(memoryManager));
            return this;
        }

        public KrlInterpreterBuilder WithMotionExecution([NotNull] IMotionExecution motionExecution)
        {
            MotionExecution = motionExecution ?? throw new ArgumentNullException(nameof(motionExecution));
            return this;
        }

        /// <summary>
        /// Unlike the other setters, this one accepts null, and in that case null is passed on as
        /// the throttling action.
        /// </summary>
        public KrlInterpreterBuilder WithThrottling(Action throttlingAction)
        {
            ThrottlingAction = throttlingAction;
            return this;
        }
        
        public KrlInterpreterBuilder WithInterpreterMessages([NotNull] IInterpreterMessages interpreterMessages)
        {
            InterpreterMessages = interpreterMessages ?? throw new ArgumentNullException(nameof(interpreterMessages));
            return this;
        }

        public KrlInterpreterBuilder WithInterpreterType(InterpreterType type)
        {
            InterpreterType = type;
            return this;
        }
        
        /// <summary>
        /// The only place that sets Function, which Build needs for the default memory manager.
        /// </summary>
        public static KrlInterpreterBuilder ForFunction([NotNull] IKrlFunction function)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }
            
            return new KrlInterpreterBuilder { Function = function};
        }

        /// <summary>
        /// Each call creates a new interpreter. Without a supplied memory manager, each interpreter
        /// gets its own MemoryManager for Function. A supplied manager or motion execution instance
        /// is handed to every interpreter built. An unset interpreter type becomes the enum's
        /// default value.
        /// </summary>
        public IUninitializedKrlInterpreter Build()
        {
            var memoryManager = MemoryManager ?? new MemoryManager(Function);
            var interpreterType = InterpreterType.GetValueOrDefault();
            var motionExecution = MotionExecution ?? new TraceMotionExecution();
            
            return new KrlInterpreter(interpreterType, Function, memoryManager, motionExecution, InterpreterMessages, ThrottlingAction);
        }

        /// <summary>
        /// Does Build and Initialize in one step for callers that do not need the uninitialized
        /// stage.
        /// </summary>
        public IKrlInterpreter BuildAndInitialize()
        {
            return Build().Initialize();
        }

        public IKrlFunction Function { get; private set; }
        internal IInterpreterMessages InterpreterMessages { get; private set; }
        internal InterpreterType? InterpreterType { get; private set; }
        internal IMemoryManager MemoryManager { get; private set; }
        internal IMotionExecution MotionExecution { get; private set; }
        internal Action ThrottlingAction { get; private set; }
    }
}
