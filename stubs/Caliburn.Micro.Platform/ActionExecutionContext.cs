// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform, not served; Caliburn.Micro.Core is): only the members this code calls.
using System;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>What an action message runs with: the element it is attached to and the event that triggered it.</summary>
    public class ActionExecutionContext
    {
        /// <summary>The element the action is attached to.</summary>
        public FrameworkElement Source { get; set; }

        /// <summary>The arguments of the triggering event.</summary>
        public object EventArgs { get; set; }
    }
}
