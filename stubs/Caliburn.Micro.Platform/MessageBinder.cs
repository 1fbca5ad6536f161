// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform, not served; Caliburn.Micro.Core is): only the members this code calls.
using System;
using System.Collections.Generic;

namespace Caliburn.Micro
{
    /// <summary>Binds action message parameters; special values ("$name") are resolved from the execution context.</summary>
    public static class MessageBinder
    {
        /// <summary>The special values an action parameter can name (key in lower case, with its leading '$').</summary>
        public static readonly Dictionary<string, Func<ActionExecutionContext, object>> SpecialValues =
            new Dictionary<string, Func<ActionExecutionContext, object>>(StringComparer.OrdinalIgnoreCase)
            {
                { "$eventargs", c => c.EventArgs },
                { "$datacontext", c => c.Source?.DataContext },
                { "$source", c => c.Source },
                { "$executioncontext", c => c },
            };
    }
}
