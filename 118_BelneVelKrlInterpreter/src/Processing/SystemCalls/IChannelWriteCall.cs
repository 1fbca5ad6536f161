using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Contains variables used by CMD/Function calls to interact with functions.
    /// </summary>
    public interface IChannelWriteCall
    {
        /// <summary>
        /// Gets the call.
        /// </summary>
        /// <value>
        /// The call.
        /// </value>
        IKrlCall Call { get; }

        /// <summary>
        /// Gets the channel.
        /// </summary>
        CommandChannelType ChannelType { get; }

        /// <summary>
        /// Gets the memory value of the state of given function.
        /// </summary>
        IMemoryValue State { get; }

        /// <summary>
        /// Gets the memory value of the mode of given function. 
        /// </summary>
        IMemoryValue Mode { get; }

        /// <summary>
        /// Gets the string representation of the value of integrated function.
        /// </summary>
        string FormatValue { get; }

        /// <summary>
        /// Gets the list of variables which are taken over from command executed by the integrated function.
        /// </summary>
        object[] Variables { get; }

        /// <summary>
        /// Gets the value set by the function call (SET, STOP, etc).
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Gets the interpreter type.
        /// </summary>
        /// <value>
        /// The interpreter type.
        /// </value>
        InterpreterType InterpreterType { get; }
    }
}
