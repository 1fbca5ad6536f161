using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>System calls handling program errors.</summary>
    [SystemCallProvider]
    public class ErrorCalls
    {
        /// <summary>See KRL documentation.</summary>
        [SystemCall("ERR_CLEAR")]
        public static void ClearError(IInvocationContext context,  IMemoryValue memoryValue)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (memoryValue == null) throw new InvalidInvocationException(InterpreterError.DefaultParameterInvalid("PERR"));

            // Resets the error structure in place, so the caller's variable reflects the cleared
            // state.
            var value = memoryValue.GetValue<IStructure>(Requesters.System);

            // Clears errors for user defined tasks
            value["NUMBER"] = 0; // UINT
            value["LINE_NR"] = 0; // INT
            value["INT_PRIO"] = 0; // UINT

            // opertions for runtime structures:
            value.GetValue<IArray>("MODULE").SetStringValue(context.Interpreter.Function.Module.Name, true);
            value.GetValue<IArray>("UP_NAME").SetStringValue(context.Interpreter.CallStack.CurrentFunction.Function.Name, true);
            value["INTERPRETER"] = context.Interpreter.InterpreterType.GetNameEnum();
            value["TRIGGER_TYPE"] = new EnumValue("TRG_NONE");
            value["INT_TYPE"] = new EnumValue("I_NORMAL");
        }

        /// <summary>See KRL documentation.</summary>
        [SystemCall("ERR_RAISE")]
        public void RaiseError(IMemoryValue value)
        {
            var valueState = value.GetState(Requesters.System);
            // Uninitialized or disposed arguments are rejected before the structure is read.
            if (valueState == MemoryValueState.Uninitialized || valueState == MemoryValueState.Disposed)
                throw new InvalidInvocationException(InterpreterError.InvalidArgument(value.Name));

            var structure = value.GetValue<IStructure>(Requesters.System);
            if (!structure.IsComponentInitialized("NUMBER"))
                throw new InvalidInvocationException(InterpreterError.InvalidArgument(value.Name));

            int errorNumber = structure.GetValue<int>("NUMBER");
            // An error number of 0 means no error is stored, so nothing is raised.
            if (errorNumber == 0)
                return; // No error present

            // The stored exception sits in the scope of the underlying variable, so references are
            // resolved first.
            while (value is IReferencingMemoryValue) // get The referenced Value, if necessary
            {
                value = ((IReferencingMemoryValue)value).MemoryValue;
            }
            // The exception must already be stored under "@Exception" in that scope; without it
            // the argument is rejected.
            var exception = value.Scope.GetValue("@Exception", Requesters.System) as Exception;
            if (exception == null)
                throw new InvalidInvocationException(InterpreterError.InvalidArgument(value.Name));

            // Interpreter Limitation! (invalid reraising)
            // If an exception is reraised with "throw" then this change not reflected in the StackTrace, that means the StackTrace is wrong!    
            throw exception;
        }
    }
}
