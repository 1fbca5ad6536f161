using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Supports code generation.
    /// </summary>
    public abstract class CodeGenerator : ParameterContainer, IInlineFormCodeGenerator
    {
        /// <summary>
        ///     Generates the code for the current <see cref="CodeGenerator" />.
        /// </summary>
        /// <param name="environment">The code generation environment.</param>
        /// <returns>An instance of <see cref="ICodeGeneratorResult" />.</returns>
        /// <exception cref="CodeGeneratorBuildingException">
        ///     There has been an exception while building the code. Further details are in the <see cref="Exception.InnerException" /> property.
        /// </exception>
        public abstract ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment);

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerator" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected CodeGenerator([NotNull] IEnumerable<ICommandParameter> parameters) : this(
            parameters.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase))
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerator" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected CodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
        }

        /// <summary>
        ///     Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        IDictionary<string, ICommandParameter> IInlineFormCodeGenerator.ParameterDictionary => this.ParameterDictionary;

        /// <summary>
        ///     Shortcut for GenerateCode that passes an empty environment.
        /// </summary>
        /// <returns>An instance of <see cref="ICodeGeneratorResult" />.</returns>
        public virtual ICodeGeneratorResult GenerateCode()
        {
            // Callers that have no environment get a NoCodeGeneratorEnvironment instead of null.
            return this.GenerateCode(new NoCodeGeneratorEnvironment());
        }

        /// <summary>
        ///     Gets the name of the variable for the specified parameter (this parameter is likely to be a pin in the command).
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <remarks>
        ///     <para>
        ///         This method is normally used in <see cref="CodeGeneratorWithCallBackRegistry.RegisterVariableCreationCallback" /> to retrieve the name of the variable
        ///         that should be created for the pin.
        ///     </para>
        /// </remarks>
        /// <returns>The full name of the variable.</returns>
        public string GetVariableName(string parameterName)
        {
            ICommandParameter parameter;
            // When the generator was built from the IEnumerable constructor, the dictionary
            // ignores case, so this lookup does too.
            if (this.ParameterDictionary.TryGetValue(parameterName, out parameter))
            {
                VariableCommandParameter variableCommandParameter = parameter as VariableCommandParameter;
                if (null != variableCommandParameter)
                {
                    return variableCommandParameter.VariableName;
                }

                // A parameter that exists but is not a VariableCommandParameter raises
                // InvalidOperationException. This is distinct from the ParameterNotFoundException
                // thrown for an unknown name.
                throw new InvalidOperationException("The parameter " + parameterName +
                                                    " is not of type VariableCommandParameter");
            }

            throw new ParameterNotFoundException(parameterName);
        }

        /// <summary>
        ///     Validates the specified <paramref name="parameters" />.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="ArgumentNullException">parameters</exception>
        /// <exception cref="MissingParameterValueException">
        ///     At least one pin of the model reference has a value of 
        ///     <see langword="null" /> assigned to it. A value can either be direct code or a
        ///     variable assigned to that pin.
        /// </exception>
        /// <exception cref="MissingParametersException">One or more pins of the model are not assigned in the model reference.</exception>
        protected void ValidateParameters(IDictionary<string, ICommandParameter> parameters)
        {
            // The required names are taken from the parameters of this generator. They are compared
            // by exact string through HashSet's default comparer.
            HashSet<string> requiredParameters = new HashSet<string>(
                from p in this.ParameterDictionary.Values
                where p.IsRequired()
                select p.Name);

            List<string> nullParameters = new List<string>();

            foreach (ICommandParameter parameter in parameters.Values)
            {
                // A required parameter whose Value is null is collected, so all offenders are
                // reported together rather than one at a time.
                if ((parameter.Value == null) && requiredParameters.Contains(parameter.Name))
                {
                    nullParameters.Add(parameter.Name);
                }

                // Removing the name marks the required parameter as present.
                requiredParameters.Remove(parameter.Name);
            }

            // The missing-names check runs before the null-value check, so at most one kind of
            // exception is thrown per call.
            if (requiredParameters.Any())
            {
                throw new MissingParametersException(requiredParameters.ToArray());
            }

            if (nullParameters.Any())
            {
                throw new MissingParameterValueException(nullParameters.ToArray());
            }
        }
    }
}
