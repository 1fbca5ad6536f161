namespace Landalia.Projector.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// What an error adds for its reader besides code, type and message: named details (the machine, catalog or
    /// parameter it concerns, a stack trace) and the error that caused it.
    /// </summary>
    public sealed partial class Error
    {
        private readonly IDictionary<string, string> details = new Dictionary<string, string>();

        public IDictionary<string, string> Details => this.details;

        public Error InnerError { get; set; }
    }
}
