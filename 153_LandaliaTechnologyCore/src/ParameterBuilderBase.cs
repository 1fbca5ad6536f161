/*
 * Collects command parameters and hands each new one back inside a fluent setup object that also
 * holds this builder. Every Create method builds a concrete parameter, passes it through Add and
 * wraps the result. Reference parameters take the same path through AddReference. Lookup,
 * visibility changes, dictionary export and enumeration all read the one private list. Add
 * replaces an existing parameter of the same name, ignoring case, so names in that list stay
 * unique.
 */
namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Landalia.TechnologyCore.ParameterAttributes;

    /// <summary>
    /// Base of the parameter builders: keeps the created parameters in the order they were added and
    /// hands out the fluent setup of each.
    /// </summary>
    public abstract class ParameterBuilderBase : IParameterBuilder
    {
        /// <summary>
        /// The parameters in the order they were created.
        /// </summary>
        private readonly List<ICommandParameter> parameters = new List<ICommandParameter>();

        /// <inheritdoc />
        public FluentStringCommandParameter CreateStringParameter(string name)
        {
            return new FluentStringCommandParameter(this.Add(new CommandParameter(name, typeof(string))), this);
        }

        /// <inheritdoc />
        public FluentIntCommandParameter CreateIntParameter(string name)
        {
            return new FluentIntCommandParameter(this.Add(new CommandParameter(name, typeof(int))), this);
        }

        /// <inheritdoc />
        public FluentDoubleCommandParameter CreateDoubleParameter(string name)
        {
            return new FluentDoubleCommandParameter(this.Add(new CommandParameter(name, typeof(double))), this);
        }

        /// <inheritdoc />
        public FluentBooleanCommandParameter CreateBoolParameter(string name)
        {
            return new FluentBooleanCommandParameter(this.Add(new CommandParameter(name, typeof(bool))), this);
        }

        /// <inheritdoc />
        public FluentActionCommandParameter CreateActionParameter(string name)
        {
            return new FluentActionCommandParameter(this.Add(new CommandParameter(name, typeof(Action<ICommandParameter>))), this);
        }

        /// <inheritdoc />
        public FluentStructCommandParameter<T> CreateStructParameter<T>(string name)
        {
            return new FluentStructCommandParameter<T>(this.Add(new CommandParameter(name, typeof(T))), this);
        }

        /// <inheritdoc />
        public FluentVariableCommandParameter<T> CreateVariableParameter<T>(string name)
        {
            // Variable parameters are stored as VariableCommandParameter rather than
            // CommandParameter; the variable-name and position overloads below build on this
            // method.
            return new FluentVariableCommandParameter<T>(this.Add(new VariableCommandParameter(name, typeof(T))), this);
        }

        /// <inheritdoc />
        public FluentVariableCommandParameter<T> CreateVariableParameter<T>(string name, string variableName)
        {
            // The variable name is applied through the wrapper after the parameter is already in
            // the list, so the stored entry is the same object that receives it.
            return this.CreateVariableParameter<T>(name).WithVariableName(variableName);
        }

        /// <inheritdoc />
        public FluentVariableCommandParameter<T> CreatePositionParameter<T>(string name)
        {
            // The attribute is added after Add has stored the parameter, so the object held in the
            // list carries the position marker.
            var parameter = this.CreateVariableParameter<T>(name);
            parameter.Parameter.AddAttribute(new PositionAttribute());
            return parameter;
        }

        /// <inheritdoc />
        public FluentCommandParameterGroup<T> CreateParameterGroup<T>(string name)
            where T : IParameterContainer, new()
        {
            // The constraint requires T to be an IParameterContainer with a parameterless
            // constructor; only the type itself is handed to the group here.
            return new FluentCommandParameterGroup<T>(this.Add(new CommandParameterGroup(name, typeof(T))), this);
        }

        /// <inheritdoc />
        public FluentStringReferenceParameter CreateStringReferenceParameter(string name, ICommandParameter referencedParameter)
        {
            return new FluentStringReferenceParameter(this.AddReference(name, typeof(string), referencedParameter), this);
        }

        /// <inheritdoc />
        public FluentIntReferenceParameter CreateIntReferenceParameter(string name, ICommandParameter referencedParameter)
        {
            return new FluentIntReferenceParameter(this.AddReference(name, typeof(int), referencedParameter), this);
        }

        /// <inheritdoc />
        public FluentDoubleReferenceParameter CreateDoubleReferenceParameter(string name, ICommandParameter referencedParameter)
        {
            return new FluentDoubleReferenceParameter(this.AddReference(name, typeof(double), referencedParameter), this);
        }

        /// <inheritdoc />
        public FluentBoolReferenceParameter CreateBoolReferenceParameter(string name, ICommandParameter referencedParameter)
        {
            return new FluentBoolReferenceParameter(this.AddReference(name, typeof(bool), referencedParameter), this);
        }

        /// <inheritdoc />
        public ICommandParameter GetParameter(string name)
        {
            // Matching ignores case, so "Speed" finds a parameter created as "speed". Returns null
            // when no parameter has the name.
            return this.parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc />
        public void SetVisibility(string parameterName, bool visible, bool throwWhenNotFound)
        {
            // A missing parameter either throws ParameterNotFoundException or is silently ignored,
            // depending on throwWhenNotFound.
            var parameter = this.GetParameter(parameterName);
            if (parameter == null)
            {
                if (throwWhenNotFound)
                {
                    throw new ParameterNotFoundException(parameterName);
                }

                return;
            }

            // A parameter that has no IVisibility attribute is left unchanged and no error is
            // raised.
            if (parameter.TryGetAttribute(out IVisibility visibility))
            {
                visibility.IsVisible = visible;
            }
        }

        /// <inheritdoc />
        public IDictionary<string, ICommandParameter> ToDictionary()
        {
            // The case-insensitive comparer matches the name rule of Add. Because Add keeps names
            // unique ignoring case, building this dictionary never meets a duplicate key.
            return this.parameters.ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public IEnumerator<ICommandParameter> GetEnumerator()
        {
            // Enumerates the live list in creation order; creating parameters while an enumeration
            // is running makes the list enumerator throw.
            return this.parameters.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Adds a parameter; a parameter of the same name is replaced, so a factory can redefine one.
        /// </summary>
        private T Add<T>(T parameter)
            where T : ICommandParameter
        {
            // Example: with "Speed" at index 2, adding "SPEED" overwrites index 2 instead of
            // appending, so both the order and the uniqueness of names hold.
            var index = this.parameters.FindIndex(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
            {
                this.parameters[index] = parameter;
            }
            else
            {
                this.parameters.Add(parameter);
            }

            return parameter;
        }

        /// <summary>
        /// Shared by the typed reference factories. The reference goes through Add, so it can
        /// replace a plain parameter of the same name, and a plain parameter can replace it.
        /// </summary>
        private CommandParameterReference AddReference(string name, Type type, ICommandParameter referencedParameter)
        {
            return this.Add(new CommandParameterReference(name, type, referencedParameter));
        }
    }
}
