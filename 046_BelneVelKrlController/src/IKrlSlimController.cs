/*
 * Extends IKrlController with IDisposable and direct access to the memory manager, the motion
 * execution and the interpreter for a given InterpreterType.
 */
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using System;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController
{
    /// <summary>
    /// A share-able interface of a <see cref="IKrlController"/>.
    /// </summary>
    public interface IKrlSlimController : IKrlController, IDisposable
    {
        IMemoryManager MemoryManager { get; }

        IMotionExecution MotionExecution { get; }

        /// <summary>
        /// Takes the controller's InterpreterType alias, not the interpreter library's enum of the
        /// same name.
        /// </summary>
        IKrlInterpreter GetKrlInterpreter(InterpreterType interpreterType);
    }
}
