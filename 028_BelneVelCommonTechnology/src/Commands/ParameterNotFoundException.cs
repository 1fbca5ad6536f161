namespace BelneVel.Common.Technology.Commands
{
    using System;

    using JetBrains.Annotations;

    /// <summary>
    /// This exception is thrown when the desired parameter could not be found.
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public class ParameterNotFoundException : Exception
    {
        /// <summary>
        /// The message embeds the name; a null name throws ArgumentNullException after the message
        /// has been formed.
        /// </summary>
        public ParameterNotFoundException([NotNull] string parameterName)
            : base("The parameter with name " + parameterName + " could not be found.")
        {
            this.ParameterName = parameterName ?? throw new ArgumentNullException(nameof(parameterName));
        }

        public string ParameterName { get; }
    }
}
