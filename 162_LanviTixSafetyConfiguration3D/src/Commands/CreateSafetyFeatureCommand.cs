/*
 * Base for commands that create a safety feature on the active author node. Derived classes supply
 * the execute step and may tighten the enable check. The enable state is evaluated again whenever
 * the author context's active component changes.
 */
using System;
using TelveVo.UX.Shared;
using Create = TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.Commands
{
    public abstract class CreateSafetyFeatureCommand
        : ActionItem
    {
        protected readonly Create.IAuthorContext authorContext;
     
        protected CreateSafetyFeatureCommand(Create.IAuthorContext authorContext, string id, string textId, string iconName)
            : base(id, textId, iconName, null)
        {
            this.authorContext = authorContext ?? throw new ArgumentNullException(nameof(authorContext));

            // Routes the base item's enable and execute hooks to the overridable methods, so that
            // derived overrides take effect.
            this.canExecute = this.CanExecuteCommand;
            this.executeAction = this.ExecuteCommand;
            this.ContextFilter = "Author";

            this.authorContext.ActiveComponentChanged += (s, e) => this.EvaluateCanExecute();
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        protected virtual bool CanExecuteCommand()
        {
            return this.authorContext.ActiveNode != null;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected abstract void ExecuteCommand();
    }
}
