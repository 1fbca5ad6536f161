/*
 * Assembles the text of a KRL program as `DEF <name> (<params>)`, one line per statement and
 * `END`, unless raw code was given with WithCode. Done parses that text into a model from the
 * factory under the file name `<name>.SRC` and returns the module's main function. Select<T>
 * builds the program the same way and searches its statements depth-first, nested statement
 * containers included, for exactly one statement of type T. The With... methods only store values,
 * and Return or And hand back the parent builder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.UnitTesting
{
    
    [ExcludeFromCodeCoverage]
    public class ProgramBuilder<TP> : IMethodBuilder
    {
        #region Fields

        private readonly IKrlModelFactory modelFactory;
        /// <summary>
        /// Default name, so an unnamed program is emitted as UNNAMED and parsed as UNNAMED.SRC.
        /// </summary>
        private string name = "UNNAMED";
        private string[] parameters = new string[0];
        private readonly TP parent;
        private string[] statements = new string[0];
        private ErrorStrategy errorStrategy = new ThrowOnErrorStrategy();
        private string fullKrlCode;
        private bool withOperate;
        #endregion

        #region Constructors

        public ProgramBuilder(IKrlModelFactory modelFactory, TP parent)
        {
            this.modelFactory = modelFactory;
            this.parent = parent;
            this.fullKrlCode = null;
        }

        #endregion

        #region Public Methods

        public string CreateCode()
        {
            // An empty string counts as unset and falls through to the generated code.
            if (!string.IsNullOrEmpty(this.fullKrlCode))
                return this.fullKrlCode;
            var builder = new StringBuilder("DEF ");
            builder.Append(this.name);
            builder.Append(" (");

            foreach (var parameter in this.parameters)
            {
                builder.Append(parameter).Append(", ");
            }

            // Removes the trailing ", ", e.g. "X:IN", "Y:IN" gives "(X:IN, Y:IN)"; without
            // parameters the output is "()".
            if (this.parameters.Length > 0)
                builder.Length -= 2;

            builder.Append(")");
            builder.AppendLine();

            foreach (var statement in this.statements)
            {
                // Each statement must become exactly one line of the body.
                if (statement.Contains(Environment.NewLine))
                    throw new InvalidOperationException("No newline allowed in statement");
                builder.AppendLine(statement);
            }

            // No line break follows END; module builders append one after each method.
            builder.Append("END");

            return builder.ToString();
        }

        public IKrlFunction Done()
        {
            return Create();
        }

        public T Done<T>() where T : class
        {
            return Create() as T;
        }

        public TP Return()
        {
            return this.parent;
        }

        public TP And()
        {
            return this.parent;
        }

        public T Select<T>()
        {
            var program = this.Done();
            // Single throws when no statement or more than one statement of type T is found, so
            // the requested type must occur exactly once.
            return this.GetStatements<T>(program.Statements).Single();
        }

        public ProgramBuilder<TP> WithErrorStrategy(ErrorStrategy strategy)
        {
            this.errorStrategy = strategy;
            return this;
        }

        public ProgramBuilder<TP> WithName(string name)
        {
            this.name = name;
            return this;
        }

        public ProgramBuilder<TP> WithOperates()
        {
            this.withOperate = true;
            return this;
        }

        public ProgramBuilder<TP> WithParameters(params string[] parameters)
        {
            this.parameters = parameters;
            return this;
        }

        public ProgramBuilder<TP> WithStatements(params string[] programStatements)
        {
            this.statements = programStatements;
            return this;
        }

        public ProgramBuilder<TP> WithCode(string krl)
        {
            this.fullKrlCode = krl;
            return this;
        }

        /// <summary>
        /// Splits only on Environment.NewLine, one statement per line, and replaces any statements
        /// set before.
        /// </summary>
        public ProgramBuilder<TP> WithKrlContent(string krl)
        {
            this.statements = krl.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToArray();
            return this;
        }
        #endregion

        #region Methods

        private IKrlFunction Create()
        {
            var program = this.CreateCode();

            // With WithOperates the default system modules provider is passed; otherwise null.
            var model = this.modelFactory.GetOrCreateModel(this.errorStrategy, this.withOperate ? new DefaultSystemModulesProvider() : null);
            var fileName = $"{this.name}.SRC";
            model.Parse(fileName, program);
            // Looked up by the same file name it was parsed under.
            var module = model.GetModuleInternal(fileName);

            return module.MainFunction;
        }

        private IEnumerable<T> GetStatements<T>(IEnumerable<IKrlStatement> candidates)
        {
            foreach (var type in candidates)
            {
                // A statement that is a T and also a container is yielded before the matches
                // nested inside it, giving pre-order results.
                if (type is T)
                {
                    var stm = (T)type;
                    yield return stm;
                }

                var statementContainer = type as IStatementContainer;
                if (statementContainer != null)
                {
                    // Recursion goes into every nesting level and produces results lazily as the
                    // caller enumerates.
                    foreach (var item in this.GetStatements<T>(statementContainer.Statements))
                    {
                        yield return item;
                    }
                }
            }
        }
        #endregion
    }
}
