/*
 * Carries the value before and after a change, as filled in by Option<T>'s Value setter.
 */
using System;
using BelneVel.CoreUtil;

namespace BelneVel.Debugging
{
    public class OptionChangedEventArgs<T> : EventArgs
    {
        #region Public Properties

        public T NewValue { get; set; }

        public T OldValue { get; set; }

        #endregion Public Properties
    }
}
