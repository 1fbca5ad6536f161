using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <inheritdoc />
    /// <summary>
    /// The default KRL parameter importer.
    /// </summary>
    public class DefaultKrlParameterImporter : IKrlLanguageImporter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Landalia.TechnologyCore.InlineForms.DefaultKrlParameterImporter" /> class.
        /// </summary>
        /// <param name="inlineForm">The inline form.</param>
        public DefaultKrlParameterImporter([NotNull] IParameterContainer inlineForm)
        {
            InlineForm = inlineForm ?? throw new ArgumentNullException(nameof(inlineForm));
        }

        /// <inheritdoc />
        public void Import(string code)
        {
            // Only statement-based import is supported; raw code text always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Import KRL statements.
        /// </summary>
        /// <param name="krlStatements">The KRL statements.</param>
        public void Import(IEnumerable<IKrlStatement> krlStatements)
        {
            // Materialised once so the hooks and the import see the same statements without
            // enumerating the source twice.
            var statements = krlStatements.ToArray();
            BeforeImportStarted(statements);
            FromKrl(statements);
            AfterImportCompleted();
        }

        /// <summary>
        /// Gets the inline form.
        /// </summary>
        protected IParameterContainer InlineForm { get; }

        /// <summary>
        /// Decode the parameters from the given KRL statement collection.
        /// </summary>
        /// <param name="statements">The statements to decode from.</param>
        public virtual void FromKrl(IEnumerable<IKrlStatement> statements)
        {
            // A Params fold takes precedence; the code itself is inspected only when no fold
            // comment is found.
            var statementCollection = statements as IKrlStatement[] ?? statements.ToArray();
            if (TryGetParameters(statementCollection, out var parameters))
                ImportParameterFromParamsFold(parameters);
            else
                ImportParametersFromCode(statementCollection);
        }

        /// <summary>
        /// Trys to get parameters from code. If the StatementCollection contains a Params FOLD code the parameters are
        /// get from there.
        /// </summary>
        /// <param name="statements">The KRL code statements.</param>
        /// <param name="parameterDictionary">The parameter dictionary.</param>
        /// <returns></returns>
        protected static bool TryGetParameters(IEnumerable<IKrlStatement> statements,
            out IDictionary<string, string> parameterDictionary)
        {
            // The first empty line whose comment starts with "Params" (any case) wins; later ones
            // are ignored.
            foreach (var statement in statements)
            {
                if (statement is IKrlEmptyLine emptyLine &&
                    !string.IsNullOrWhiteSpace(emptyLine.Comment) &&
                    emptyLine.Comment.StartsWith("Params", StringComparison.OrdinalIgnoreCase))
                {
                    parameterDictionary = new Dictionary<string, string>();
                    // Skips the "Params" prefix and the character after it, then splits on ';'.
                    // For "Params A=1; B=2" this yields "A=1" and " B=2".
                    foreach (var parameter in emptyLine.Comment.Remove(0, 7)
                        .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        AddParameter(parameterDictionary, parameter);

                    return true;
                }
            }

            parameterDictionary = null;
            return false;
        }

        /// <summary>
        /// Called when [after import completed].
        /// </summary>
        protected virtual void AfterImportCompleted()
        {
        }

        /// <summary>
        /// Called when [before import started].
        /// </summary>
        /// <param name="statements">The statements.</param>
        protected virtual void BeforeImportStarted(IKrlStatement[] statements)
        {
        }

        /// <summary>
        /// Gets the parameters to import.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected virtual IEnumerable<ICommandParameter> GetParametersToImport(IEnumerable<ICommandParameter> parameters)
        {
            // Depth-first: a container parameter is yielded before the parameters nested in its
            // value.
            foreach (var parameter in parameters)
            {
                yield return parameter;
                if (parameter.Value is IParameterContainer nested)
                    foreach (var nestedParameter in GetParametersToImport(nested.Parameters))
                        yield return nestedParameter;
            }
        }

        /// <summary>
        /// Import a single parameter using the <see cref="IKrlParameter" /> helper class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="parameterDictionary">The parameter dictionary.</param>
        protected virtual void ImportParameter(ICommandParameter parameter,
            IDictionary<string, string> parameterDictionary)
        {
            // Parameters without a KRL attribute or KRL name are not importable and keep their
            // current value.
            if (!parameter.TryGetAttribute<IKrlParameter>(out var krlParameter)) return;
            var parameterName = krlParameter.ParameterName;
            if (parameterName == null) return;
            if (!parameterDictionary.TryGetValue(parameterName, out var value)) return;
            krlParameter.ImportValue(value);
            // Removed once consumed, so whatever remains in the dictionary afterwards is treated
            // as unknown.
            parameterDictionary.Remove(parameterName);
        }

        /// <summary>
        /// Called when [import parameters from ParamsFOLD].
        /// </summary>
        /// <param name="parameterDictionary">The ParamsFOLD parameter dictionary.</param>
        protected virtual void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            foreach (var command in GetParametersToImport(InlineForm.Parameters))
            {
                ImportParameter(command, parameterDictionary);
            }

            // Runs after all known parameters, so only entries no parameter claimed reach this
            // step.
            foreach (var value in parameterDictionary)
            {
                ImportUnknownParameter(value);
            }
        }


        /// <summary>
        /// Called when importing parameters from code.
        /// </summary>
        /// <param name="statements">The statements.</param>
        protected virtual void ImportParametersFromCode(IKrlStatement[] statements)
        {
        }

        /// <summary>
        /// Imports the unknown parameter.
        /// Can be overridden by deriving inline form to handle missing parameters from outdated FOLD
        /// </summary>
        /// <param name="unknownParameter">The unknown parameter.</param>
        protected virtual void ImportUnknownParameter(KeyValuePair<string, string> unknownParameter)
        {
            // Unknown entries become hidden, persistent string parameters keyed by their own name.
            var parameter = new CommandParameter(unknownParameter.Key, typeof(string));
            parameter.SetKrlParameterName(unknownParameter.Key);
            parameter.Value = unknownParameter.Value;
            parameter.SetIsVisible(false);
            parameter.SetIsPersistent(true);
        }

        /// <summary>
        /// Imports a variable parameter.
        /// </summary>
        /// <typeparam name="T">The structure value type.</typeparam>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="identifierReference">The variable reference.</param>
        protected bool ImportVariableParameter<T>(string parameterName, IKrlIdentifierReference identifierReference)
            where T : KrlTypedStruct
        {
            // A null reference or a declaration that is not a variable declaration returns false
            // instead of throwing.
            return identifierReference?.GetDeclaration() is IVariableDeclaration variableDeclaration &&
                   ImportVariableParameter<T>(parameterName, variableDeclaration);
        }

        /// <summary>
        /// Imports a variable parameter.
        /// </summary>
        /// <typeparam name="T">The structure value type.</typeparam>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="variableDeclaration">The variable declaration.</param>
        protected bool ImportVariableParameter<T>(string parameterName, IVariableDeclaration variableDeclaration)
            where T : KrlTypedStruct
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));
            if (variableDeclaration == null)
                throw new ArgumentNullException(nameof(variableDeclaration));

            var parameter = InlineForm.GetParameter(parameterName);
            // A form without the named parameter returns false rather than throwing.
            if (parameter == null)
                return false;

            return ImportVariableParameter<T>(parameter, variableDeclaration);
        }

        /// <summary>
        /// Imports a variable parameter.
        /// </summary>
        /// <typeparam name="T">The structure value type.</typeparam>
        /// <param name="parameter">The parameter to import the data to.</param>
        /// <param name="variableDeclaration">The variable declaration.</param>
        protected bool ImportVariableParameter<T>(ICommandParameter parameter, IVariableDeclaration variableDeclaration)
            where T : KrlTypedStruct
        {
            var structType = KrlType.ComputeKrlTypeName(typeof(T));
            // The declared type name must match the struct type name, case-insensitively, before
            // the data value is read.
            if (string.Equals(variableDeclaration.Type.GetName(), structType, StringComparison.InvariantCultureIgnoreCase))
            {
                var value = variableDeclaration.GetDataValue<T>();
                // A clone is stored so later edits to the parameter do not reach the declaration's
                // value.
                parameter.Value = value.Clone();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the parameter when available.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        protected void SetParameterWhenAvailable<T>(string parameterName, T value)
        {
            var parameter = InlineForm.GetParameter(parameterName);
            // Missing parameters are skipped silently.
            if (parameter == null)
                return;

            parameter.Value = value;
        }

        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="parameterDictionary">The parameter dictionary.</param>
        /// <param name="parameter">The parameter.</param>
        private static void AddParameter(IDictionary<string, string> parameterDictionary, string parameter)
        {
            // Entries without exactly one '=' are dropped; for example "A=B=C" or "A" produce
            // nothing.
            var splitParam = parameter.Split('=');
            if (splitParam.Length == 2)
                parameterDictionary.Add(splitParam[0].Trim(), splitParam[1].Trim());
        }
    }
}
