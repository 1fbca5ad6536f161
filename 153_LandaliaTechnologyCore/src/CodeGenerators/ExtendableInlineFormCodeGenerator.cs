using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// Base class for inline forms code generators. Every parameter is written as fold text in the code. 
    /// </summary>
    public class ExtendableInlineFormCodeGenerator : ExtendableFoldCodeGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendableInlineFormCodeGenerator"/> class.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public ExtendableInlineFormCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            // Registered in the base constructor, so this content callback runs before those a
            // subclass adds in its own constructor.
            RegisterContentCallback(ReplaceContent);
        }

        /// <summary>
        /// Appends additional parameter scopes to the parameter scope.
        /// </summary>
        /// <param name="parametersScope">Parent scope.</param>
        protected virtual void AppendCustomParameters(ICodeGenerationContext parametersScope)
        {
        }

        /// <summary>
        ///     Appends the parameters fold to the context.
        /// </summary>
        /// <param name="context">Parent context.</param>
        protected void AppendParametersFold(ICodeGenerationContext context)
        {
            using (var parameters = context.CreateScope("parameters"))
            {
                parameters.AppendInScope("fold", ";FOLD Parameters ;%{h}");
                parameters.AppendLine();
                using (var comment = parameters.CreateScope("comment"))
                {
                    AppendParameters(comment);
                    AppendCustomParameters(comment);
                    comment.AppendLine();
                }

                parameters.AppendInScope("endfold", ";ENDFOLD");
                parameters.AppendLine();
            }
        }

        /// <summary>
        ///     Determines whether the specified parameter is enabled.
        /// </summary>
        /// <param name="parameter">Parameter to check.</param>
        /// <returns><c>true</c> if the specified parameter is enabled; otherwise, <c>false</c>.</returns>
        protected virtual bool IsParameterEnabled(ICommandParameter parameter)
        {
            return true;
        }

        protected virtual void ReplaceContent(ICodeGenerationContext context)
        {
            AppendParametersFold(context);
        }

        /// <summary>
        ///     Appends the parameter scopes.
        /// </summary>
        /// <param name="parametersScope">Parameters.</param>
        private void AppendParameters(ICodeGenerationContext parametersScope)
        {
            var parameters = GetOrderedParameters().ToList();

            bool IsFirstParameter(KeyValuePair<string, string> parameter)
            {
                // IndexOf compares key and value pairs, so a later duplicate equal to the first
                // pair also gets no separator.
                return parameters.IndexOf(parameter) == 0;
            }

            parametersScope.AppendInScope("params", ";Params");
            // The space after ";Params" is written only when at least one parameter follows.
            if (parameters.Count > 0)
            {
                parametersScope.Append(" ");
            }

            foreach (var param in parameters)
            {
                // Scope ids are lowercase parameter names, so callbacks can target one parameter's
                // text.
                using (var paramScope = parametersScope.CreateScope(param.Key.ToLowerInvariant()))
                {
                    if (!IsFirstParameter(param))
                    {
                        paramScope.AppendInScope("separator", "; ");
                    }

                    paramScope.AppendInScope("name", param.Key);
                    paramScope.AppendInScope("equals", "=");
                    paramScope.AppendInScope("value", param.Value);
                }
            }
        }

        /// <summary>
        /// Gets the ordered parameters.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<KeyValuePair<string, string>> GetOrderedParameters()
        {
            return GetParametersInternal(ParameterDictionary.Values);
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <param name="parameters"> </param>
        private IEnumerable<KeyValuePair<string, string>> GetParametersInternal(IEnumerable<ICommandParameter> parameters)
        {
            // Parameters with no KRL order attribute or no order value sort last; OrderBy is
            // stable, so ties keep dictionary order.
            foreach (var parameter in parameters.OrderBy(commandParameter => commandParameter.TryGetAttribute<IKrlParameter>(out var parameterAttribute) ? parameterAttribute.Order.GetValueOrDefault(int.MaxValue) : int.MaxValue))
            {
                if (parameter.TryGetKrlParameterName(out var krlName, out var valueString) &&
                    IsParameterEnabled(parameter))
                {
                    yield return new KeyValuePair<string, string>(krlName, valueString);
                }

                // Group parameters are descended into even when they themselves produce no
                // name=value pair.
                if (parameter.IsGroupParameter())
                {
                    if (parameter.Value is IParameterContainer container)
                    {
                        foreach (var result in GetParametersInternal(container.Parameters))
                        {
                            yield return result;
                        }
                    }
                }
            }
        }
    }
}
