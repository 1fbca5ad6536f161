/*
 * A WPF control that holds one exception, set once in the constructor, which rejects null with
 * ArgumentNullException.
 */
using System;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace BelneVel.Technology
{
    public class ExceptionControl : Control
    {
        public Exception Exception { get; }

        public ExceptionControl([NotNull] Exception exception)
        {
            Exception = exception ?? throw new ArgumentNullException(nameof(exception));
        }
    }
}
