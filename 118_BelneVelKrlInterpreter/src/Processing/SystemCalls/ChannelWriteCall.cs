/*
 * Holds one CWRITE request for the system-call manager: the call expression, the target channel,
 * the STATE and MODE variables, the format string and the argument values. The formatted text is
 * built lazily with sprintf and cached on first access.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    internal class ChannelWriteCall : IChannelWriteCall
    {
        /// <summary>
        /// Null until Value is first read, after which it holds the sprintf output for all later
        /// reads.
        /// </summary>
        private string value;


        public ChannelWriteCall(IKrlCall call, CommandChannelType channelType, IMemoryValue state, IMemoryValue mode,
            string formatValue, object[] variables, InterpreterType interpreterType)
        {
            // Call and State are required. Mode, FormatValue and Variables are stored without
            // checks.
            Call = call ?? throw new ArgumentNullException("call");
            ChannelType = channelType;
            State = state ?? throw new ArgumentNullException("state");
            Mode = mode;
            FormatValue = formatValue;
            Variables = variables;
            InterpreterType = interpreterType;
            value = null;
        }

        /// <summary>See IChannelWriteCall.Call.</summary>
        public IKrlCall Call { get; }

        /// <summary>See IChannelWriteCall.Channel.</summary>
        public CommandChannelType ChannelType { get; }

        /// <summary>See IChannelWriteCall.State.</summary>
        public IMemoryValue State { get; }

        /// <summary>See IChannelWriteCall.Mode.</summary>
        public IMemoryValue Mode { get; }

        /// <summary>See IChannelWriteCall.FormatValue.</summary>
        public string FormatValue { get; }

        /// <summary>See IChannelWriteCall.Variables.</summary>
        public object[] Variables { get; }

        /// <summary>See IChannelWriteCall.Value.</summary>
        public string Value => value ?? (value = Tools.sprintf(FormatValue, Variables));

        /// <summary>Gets the interpreter type in which the call is invoked.</summary>
        public InterpreterType InterpreterType { get; }

        #region Object Overrides

        /// <summary>Overridden. See <see cref="Object.ToString"/>.</summary>
        /// <returns>Returns a string representation of the data.</returns>
        public override string ToString()
        {
            // Shows the KRL source of the call rather than the formatted output.
            return Call.ToKrl();
        }

        #endregion Object Overrides
    }
}
