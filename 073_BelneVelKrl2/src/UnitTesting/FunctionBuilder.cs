/*
 * Assembles the text of a KRL function as `DEFFCT <type> <name> (<params>)`, one line per
 * statement and `ENDFCT`, unless raw code was supplied with WithCode, which is used as is. It can
 * also parse that text into a model obtained from the factory. The With... methods only store
 * values on the builder and return it for chaining, and Return hands back the parent builder. Done
 * calls Create, which builds the text, parses it under the file name `<name>.SRC` and reads that
 * module's main function back. CreateCode can also be called on its own to get the text without
 * parsing, which is how a module builder collects the code of each of its methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.UnitTesting
{
    [ExcludeFromCodeCoverage]
    public class FunctionBuilder<TF> : IMethodBuilder
    {
        #region Fields

        private readonly IKrlModelFactory modelFactory;
        private bool isGlobal;
        /// <summary>
        /// Default name, so an unnamed function is emitted as UNNAMED and parsed as file
        /// UNNAMED.SRC.
        /// </summary>
        private string name = "UNNAMED";
        private string[] parameters = new string[0];
        private readonly TF parent;
        private string returnType = "BOOL";
        private string[] statements = new string[0];
        /// <summary>
        /// By default a parse error throws instead of being collected.
        /// </summary>
        private ErrorStrategy errorStrategy = new ThrowOnErrorStrategy();
        private bool withOperate;
        /// <summary>
        /// Stays null until WithCode is called; any non-empty value replaces everything the other
        /// setters produce.
        /// </summary>
        private string fullKrlCode;

        #endregion

        #region Constructors

        public FunctionBuilder(IKrlModelFactory modelFactory, TF parent)
        {
            this.modelFactory = modelFactory;
            this.parent = parent;
            this.fullKrlCode = null;
        }
        
        #endregion

        #region Public Methods

        public IKrlFunction Done()
        {
            return Create();
        }

        /// <summary>
        /// Yields null both when no Function was produced and when the Function is not a T.
        /// </summary>
        public T Done<T>() where T : class
        {
            return this.Create() as T;
        }

        public FunctionBuilder<TF> MakeGlobal()
        {
            this.isGlobal = true;
            return this;
        }

        public TF Return()
        {
            return this.parent;
        }

        public FunctionBuilder<TF> WithErrorStrategy(ErrorStrategy strategy)
        {
            this.errorStrategy = strategy;
            return this;
        }

        public FunctionBuilder<TF> WithName(string functionName)
        {
            if (functionName == null)
                throw new ArgumentNullException(nameof(functionName));

            this.name = functionName;
            return this;
        }

        public FunctionBuilder<TF> WithOperates()
        {
            this.withOperate = true;
            return this;
        }

        /// <summary>
        /// Each entry is the full text of one parameter, for example "INT A:IN"; CreateCode joins
        /// the entries with ", ".
        /// </summary>
        public FunctionBuilder<TF> WithParameters(params string[] functionParameters)
        {
            this.parameters = functionParameters;
            return this;
        }

        public FunctionBuilder<TF> WithReturnType(string type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            this.returnType = type;
            return this;
        }

        public FunctionBuilder<TF> WithStatements(params string[] programStatements)
        {
            this.statements = programStatements;
            return this;
        }

        public FunctionBuilder<TF> WithCode(string krl)
        {
            this.fullKrlCode = krl;
            return this;
        }

        /// <summary>
        /// Splits only on Environment.NewLine, so each line becomes one statement and replaces any
        /// statements set before.
        /// </summary>
        public FunctionBuilder<TF> WithKrlContent(string krl)
        {
            this.statements = krl.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToArray();
            return this;
        }
        #endregion

        #region Methods

        private Function Create()
        {
            // With WithOperates the model gets a system modules provider; otherwise null is
            // passed.
            var model = this.modelFactory.GetOrCreateModel(this.errorStrategy, this.withOperate ? new SystemModulesProvider() : null);
            var fileName = $"{this.name}.SRC";
            // The same file name is used to look the module up again, e.g. name "ADD" gives
            // "ADD.SRC" for both calls.
            model.Parse(fileName, CreateCode());

            var module = model.GetModuleInternal(fileName);

            // Returns null when the parsed module has no main function or it is not a Function.
            var result = module.MainFunction as Function;
            if (result is null)
                return null;

            return result;
        }
        public string CreateCode()
        {
            // An empty string counts as unset and falls through to the generated code.
            if (!string.IsNullOrEmpty(this.fullKrlCode))
                return this.fullKrlCode;
            var builder = new StringBuilder(this.isGlobal
                ? "GLOBAL DEFFCT "
                : "DEFFCT ");
            builder.Append(this.returnType);
            builder.Append(" ");
            builder.Append(this.name);
            builder.Append(" (");

            foreach (var parameter in this.parameters)
            {
                builder.Append(parameter).Append(", ");
            }

            // Removes the trailing ", " after the last parameter, e.g. "INT A:IN", "INT B:IN"
            // gives "(INT A:IN, INT B:IN)"; with no parameters the output is "()".
            if (this.parameters.Length > 0)
                builder.Length -= 2;

            builder.Append(")");
            builder.AppendLine();

            foreach (var statement in this.statements)
            {
                // Each statement must become exactly one line of the function body.
                if (statement.Contains(Environment.NewLine))
                    throw new InvalidOperationException("No newline allowed in statement");
                builder.AppendLine(statement);
            }

            // No line break follows ENDFCT; module builders append one after each method when
            // concatenating.
            builder.Append("ENDFCT");

            return builder.ToString();
        }
        #endregion
    }
}
