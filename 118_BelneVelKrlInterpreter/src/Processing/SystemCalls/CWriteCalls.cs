/*
 * Implements the CWRITE system call by waiting on the motion queue, forcing the mode argument to
 * ASYNC, and passing a ChannelWriteCall to the system-call manager. The target channel is chosen
 * from the handle variable's name, and only $CMD and $FCT_CALL are accepted.
 */
using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>System calls writing to command channels.</summary>
    [SystemCallProvider]
    public static class CWriteCalls
    {
        /// <summary>See KRL documentation.</summary>
        [SystemCall("CWRITE", typeof(CWriteSignatureInfoProvider))]
        public static void CWrite(IInvocationContext context, IMemoryValue handle, IMemoryValue state, IMemoryValue mode,
            IArray formatArray, params object[] variables)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (state == null) throw new ArgumentNullException("state");
            if (mode == null) throw new ArgumentNullException("mode");
            if (formatArray == null) throw new ArgumentNullException("formatArray");

            // Execute a next motion after the last poll motion!
            // (if there is no next motion, we need to cause an exception in method Move.Poll())
            context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);

            // The caller's MODE variable is overwritten before the write request is built, so the
            // request always carries ASYNC.
            mode.SetValue(new EnumValue("ASYNC"), Requesters.System);
            // The FORMAT char array is read as a string here, while formatting with the variables
            // is deferred to ChannelWriteCall.Value.
            var call = new ChannelWriteCall(context.Call, GetChannelTypeFromHandle(handle), state, mode,
                formatArray.GetStringValue(), variables, context.Interpreter.InterpreterType);
            context.Interpreter.SystemCallManager.InvokeChannelWrite(call);
        }

        #region Helper Functions

        /// <summary>
        /// Compares the handle's variable name, not its value, ignoring case; for example "$cmd"
        /// maps to Cmd.
        /// </summary>
        private static CommandChannelType GetChannelTypeFromHandle(IMemoryValue handle)
        {
            if (StringComparer.InvariantCultureIgnoreCase.Equals("$CMD", handle.Name))
                return CommandChannelType.Cmd;
            if (StringComparer.InvariantCultureIgnoreCase.Equals("$FCT_CALL",
                handle.Name)) return CommandChannelType.FunctionCall;

            // Any other handle name fails the CWRITE call.
            throw new NotSupportedException("Unsupported channel type " + handle.Name + ".");
        }

        #endregion Helper Functions
    }
}
