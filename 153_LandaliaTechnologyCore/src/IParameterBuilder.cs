namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Builds the parameter set of an inline form: each <c>Create…Parameter</c> call adds a parameter and
    /// returns its fluent setup, whose <c>Done</c> leads back to the builder.
    /// </summary>
    public interface IParameterBuilder : IEnumerable<ICommandParameter>
    {
        /// <summary>Adds a string parameter.</summary>
        FluentStringCommandParameter CreateStringParameter(string name);

        /// <summary>Adds an integer parameter.</summary>
        FluentIntCommandParameter CreateIntParameter(string name);

        /// <summary>Adds a floating point parameter.</summary>
        FluentDoubleCommandParameter CreateDoubleParameter(string name);

        /// <summary>Adds a boolean parameter.</summary>
        FluentBooleanCommandParameter CreateBoolParameter(string name);

        /// <summary>Adds an action parameter (a button that runs a callback).</summary>
        FluentActionCommandParameter CreateActionParameter(string name);

        /// <summary>Adds a parameter holding a KRL structure value.</summary>
        FluentStructCommandParameter<T> CreateStructParameter<T>(string name);

        /// <summary>Adds a parameter bound to a KRL variable.</summary>
        FluentVariableCommandParameter<T> CreateVariableParameter<T>(string name);

        /// <summary>Adds a parameter bound to a KRL variable of the given name.</summary>
        FluentVariableCommandParameter<T> CreateVariableParameter<T>(string name, string variableName);

        /// <summary>Adds a position parameter: a variable parameter with the position attribute.</summary>
        FluentVariableCommandParameter<T> CreatePositionParameter<T>(string name);

        /// <summary>Adds a group parameter whose value is a parameter container of type <typeparamref name="T"/>.</summary>
        FluentCommandParameterGroup<T> CreateParameterGroup<T>(string name)
            where T : IParameterContainer, new();

        /// <summary>Adds a string parameter that reads and writes a part of another parameter's value.</summary>
        FluentStringReferenceParameter CreateStringReferenceParameter(string name, ICommandParameter referencedParameter);

        /// <summary>Adds an integer parameter that reads and writes a part of another parameter's value.</summary>
        FluentIntReferenceParameter CreateIntReferenceParameter(string name, ICommandParameter referencedParameter);

        /// <summary>Adds a floating point parameter that reads and writes a part of another parameter's value.</summary>
        FluentDoubleReferenceParameter CreateDoubleReferenceParameter(string name, ICommandParameter referencedParameter);

        /// <summary>Adds a boolean parameter that reads and writes a part of another parameter's value.</summary>
        FluentBoolReferenceParameter CreateBoolReferenceParameter(string name, ICommandParameter referencedParameter);

        /// <summary>Gets the parameter of the given name, or null.</summary>
        ICommandParameter GetParameter(string name);

        /// <summary>Shows or hides the parameter of the given name.</summary>
        /// <exception cref="ParameterNotFoundException">The parameter does not exist and <paramref name="throwWhenNotFound"/> is set.</exception>
        void SetVisibility(string parameterName, bool visible, bool throwWhenNotFound);

        /// <summary>Gets the parameters by name (case-insensitive).</summary>
        IDictionary<string, ICommandParameter> ToDictionary();
    }
}
