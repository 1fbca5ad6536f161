/*
 * Holds the outcome of one interactive submission: the code, its diagnostics, whether it ran, any
 * exception and any return value. Instances are made only through three factories that fix which
 * fields are set: not compiled, ran with an exception, or ran successfully. The formatted
 * properties render the exception or value with the C# object formatter each time they are read.
 */
using System;
using Landalia.WorkVisual.Scripting;
using Microsoft.CodeAnalysis.CSharp.Scripting.Hosting;
using System.Collections.Generic;
using Microsoft.CodeAnalysis;

namespace Landalia.WorkVisual.ScriptingComponent
{
    internal class ScriptSubmissionExecution : IScriptSubmissionExecution
    {
        private ScriptSubmissionExecution(string code)
        {
            this.Code = code;
        }

        public string Code { get; }

        public bool Executed { get; private set; }

        /// <summary>
        /// Despite the name, holds every diagnostic passed in, which for executed submissions may
        /// be warnings only.
        /// </summary>
        public IList<Diagnostic> Errors { get; private set; }

        public Exception Exception { get; private set; }

        public string FormattedException => CSharpObjectFormatter.Instance.FormatException(this.Exception);

        public bool HasReturnValue { get; private set; }

        public object ReturnValue { get; private set; }

        public string FormattedReturnValue => CSharpObjectFormatter.Instance.FormatObject(this.ReturnValue);

        public static IScriptSubmissionExecution ForNotCompiledCode(string code, IList<Diagnostic> errors)
        {
            return new ScriptSubmissionExecution(code)
            {
                Errors = errors,
                Exception = null,
                Executed = false,
                HasReturnValue = false,
                ReturnValue = null
            };
        }

        /// <summary>
        /// Reports no return value even if the code ended in an expression, since the run did not
        /// complete.
        /// </summary>
        public static IScriptSubmissionExecution ForExecutionWithException(string code, IList<Diagnostic> diagnostics, Exception exception)
        {
            return new ScriptSubmissionExecution(code)
            {
                Errors = diagnostics,
                Exception = exception,
                Executed = true,
                HasReturnValue = false,
                ReturnValue = null
            };
        }

        public static IScriptSubmissionExecution ForSuccessfulExecution(string code, IList<Diagnostic> diagnostics, bool hasReturnValue, object returnValue)
        {
            return new ScriptSubmissionExecution(code)
            {
                Errors = diagnostics,
                Exception = null,
                Executed = true,
                HasReturnValue = hasReturnValue,
                ReturnValue = returnValue
            };
        }
    }
}
