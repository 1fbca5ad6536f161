/*
 * Wraps one command parameter, rejecting null, and exposes it read-only as the context passed to
 * an action.
 */
using System;

namespace Landalia.TechnologyCore
{
    /// <inheritdoc />
    public class ActionContext : IActionContext
    {
        public ActionContext(ICommandParameter parameter)
        {
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        }
        
        /// <inheritdoc />
        public ICommandParameter Parameter { get; }
    }
}
