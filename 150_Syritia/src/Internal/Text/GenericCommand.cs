/*
 * Executes a command by reflection on the object passed as context. It calls a parameterless
 * method found by name, and it can optionally read a boolean property found by name to decide
 * whether the command is enabled. Each member is looked up on the first non-null context's type
 * and then cached, so later contexts reuse that first lookup. If no enabled-property name is
 * given, the state comes from the base Command.
 */
using System;
using Syritia.Components;
using System.Reflection;

namespace Syritia.Text.Internal.Text
{
    internal class GenericCommand : Command
    {
        string executeMethod;
        string enabledProperty;

        PropertyInfo? piEnabled;
        MethodInfo? miExecute;

        public GenericCommand(string originalName, string executeMethodName, string enabledPropertyName)
        {
            OriginalName = originalName;
            this.executeMethod = executeMethodName;
            this.enabledProperty = enabledPropertyName;
        }

        /// <summary>
        /// Leaves the enabled-property name null, so GetCommandState always defers to the base
        /// class for this command.
        /// </summary>
        public GenericCommand(string originalName, string executeMethodName)
        {
            OriginalName = originalName;
            this.executeMethod = executeMethodName;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (this.enabledProperty is null)
            {
                return base.GetCommandState(context, parameters);
            }
            // The lookup is repeated on each call until it finds the property; after that, the
            // cached PropertyInfo is reused whatever the context's type.
            if (this.piEnabled is null && context is not null)
            {
                this.piEnabled = context.GetType().GetProperty(this.enabledProperty);
            }
            var condition = false;
            if (this.piEnabled is not null && context is not null)
            {
                condition = (bool) this.piEnabled.GetValue(context, Array.Empty<object>());
            }
            // Returns 0, meaning no CommandStates flags, when the property is false, was not
            // found, or the context is null.
            return condition ? CommandStates.Enabled : 0;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (this.miExecute is null && context is not null)
            {
                // Type.EmptyTypes limits the lookup to an overload with no parameters, and the
                // command's parameters are not passed on to it.
                this.miExecute = context.GetType().GetMethod(this.executeMethod, Type.EmptyTypes);
            }
            // With a null context or a method that was not found, execution does nothing.
            if (this.miExecute is not null)
            {
                this.miExecute.Invoke(context, Array.Empty<object>());
            }
        }
    }
}
