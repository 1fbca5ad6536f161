namespace BelneVel.AFApplicationCore.Contracts
{
    using System;
    using System.Linq.Expressions;
    /// <summary>
    /// Contains logic related to extension installation. Exception is thrown if needed data passed to constructor is wrong.
    /// </summary>
    public class ExtensionInstallerException : Exception
    {
        /// <summary> Initializes a new instance of the <see cref="ExtensionInstallerException"/> class</summary>
        public ExtensionInstallerException() { }

        /// <summary> Initializes a new instance of the <see cref="ExtensionInstallerException"/> class</summary>
        public ExtensionInstallerException(string message, Exception innerException)
            : base(message, innerException)
        {
            // Only this constructor sets LocalizedMessage. After the parameterless constructor it
            // stays null.
            this.LocalizedMessage = message;
        }
        /// <summary> Gets or sets args. </summary>
        public object[] Arguments { get; set; }

        /// <summary> Gets or sets the localized message. </summary>
        /// <returns> The localized message. </returns>
        public string LocalizedMessage { get; private set; }

        /// <summary>
        /// Gets or sets resource key
        /// </summary>
        public Expression<Func<string>> ResourceKey { get; set; }
    }
}
