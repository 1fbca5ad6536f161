namespace BelneVel.Krl2.UnitTesting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Annotations;
    using Contracts;
    using ErrorHandling;
    using ObjectModel;
    using Parsing;

    /// <summary>
    /// A builder for the creation of a declaration list. Most public methods produce the builder back.
    /// </summary>
    /// <typeparam name="TD">The parent type of the builder.</typeparam>
    [ExcludeFromCodeCoverage]
    public class DeclarationListBuilder<TD> : IDeclarationListBuilder
    {
        private readonly IKrlModelFactory modelFactory;
        private readonly TD parent;
        /// <summary>
        /// Used whenever no name was set, both in the DEFDAT header and in the ".dat" path built
        /// from the name.
        /// </summary>
        private readonly string defaultName = "UNNAMED";

        private bool isPublic;
        private string name;
        private string path;
        private bool withOperate;

        /// <summary>
        /// Replaced wholesale by WithKrlContent and appended to by WithStatement and
        /// WithStatements, so call order decides which statements survive.
        /// </summary>
        private List<string> statements = new List<string>();
        private ErrorStrategy errorStrategy = new ThrowOnErrorStrategy();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeclarationListBuilder{TD}"/> class.
        /// </summary>
        /// <param name="modelFactory">
        /// The model factory related to the builder.
        /// </param>
        /// <param name="parent">
        /// The parent of the builder, that the <see cref="Return"/> method can return.
        /// </param>
        public DeclarationListBuilder(
            IKrlModelFactory modelFactory,
            [CanBeNull] TD parent)
        {
            this.modelFactory = modelFactory;
            this.parent = parent;
        }

        /// <summary>
        /// Builds the text DEFDAT name [PUBLIC], then one statement per line, then ENDDAT; with no
        /// statements the result is just the header line followed by ENDDAT.
        /// </summary>
        public string CreateCode()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("DEFDAT");
            stringBuilder.Append(" ");
            // A leading '$' is stripped for the header only, so a name such as "$CONFIG" gives
            // "DEFDAT CONFIG" while the ".dat" path built in Create keeps "$CONFIG.dat".
            stringBuilder.Append(this.GetName().TrimStart('$'));
            if (this.isPublic)
            {
                stringBuilder.Append(" PUBLIC");
            }

            stringBuilder.AppendLine();
            foreach (var statement in this.statements)
            {
                stringBuilder.Append(statement);
                stringBuilder.AppendLine();
            }

            // No newline follows ENDDAT, so the text ends on that keyword.
            stringBuilder.Append("ENDDAT");

            return stringBuilder.ToString();
        }

        /// <inheritdoc />
        /// <summary>
        /// Creates a <see cref="DeclarationList"/> instance with the provided settings and returns it.
        /// </summary>
        /// <returns>
        /// The <see cref="DeclarationList"/> created.
        /// </returns>
        internal DeclarationList DoneInternal()
        {
            var statements = this.Create();
            // The cast to the concrete DeclarationList is what lets Select enumerate the
            // declarations as an IEnumerable.
            return statements.As<DeclarationList>();
        }

        /// <inheritdoc />
        /// <summary>
        /// Creates a <see cref="DeclarationList"/> instance with the provided settings and returns it.
        /// </summary>
        /// <returns>
        /// The <see cref="IDeclarationList"/> created.
        /// </returns>
        public IDeclarationList Done()
        {
            var statements = this.Create();

            return statements;
        }

        /// <inheritdoc />
        /// <summary>
        /// Parses the provided source code instead of the statements in the builder.
        /// </summary>
        /// <param name="krlCode">The source code.</param>
        /// <returns>
        /// The <see cref="IDeclarationList"/> parsed from the code.
        /// </returns>
        public IDeclarationList FromCode(string krlCode)
        {
            // System modules are supplied only after WithOperates, so identifiers like $BASE
            // resolve only in that case.
            var model = this.modelFactory.GetOrCreateModel(this.errorStrategy, this.withOperate ? new SystemModulesProvider() : null);
            // The path is derived from the name only when no explicit path was set; for example,
            // name "Foo" gives "Foo.dat".
            var modelPath = this.GetName() + ".dat";
            if (this.path != null)
            {
                modelPath = this.path;
                // An explicit name wins; otherwise the file name becomes the name, so a path
                // "C:\x\Foo.dat" sets name "Foo" for later calls too.
                this.name = this.name ?? Path.GetFileNameWithoutExtension(modelPath);
            }

            // The given code is parsed as is, so the builder's statements, name, and public flag
            // play no part in what is parsed here.
            var module = model.Parse(modelPath, krlCode);
            var defList = module.DeclarationList;
            return defList;
        }

        /// <summary>
        /// Add source code by replacing all statements in the builder with the provided string.
        /// </summary>
        /// <param name="code">The source code.</param>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        public DeclarationListBuilder<TD> WithKrlContent(string code)
        {
            // Only Environment.NewLine separates lines, so code whose line endings differ stays as
            // a single statement; empty lines are kept because of StringSplitOptions.None.
            this.statements = code.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            return this;
        }

        /// <summary>
        /// Causes the created declaration list to be public.
        /// </summary>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        public DeclarationListBuilder<TD> MakePublic()
        {
            this.isPublic = true;
            return this;
        }

        /// <summary>
        /// Returns the parent of the builder. This is useful when the builder is part of a larger build chain.
        /// </summary>
        /// <returns>
        /// The parent of the builder, provided for the first time in the constructor.
        /// </returns>
        public TD Return()
        {
            return this.parent;
        }

        /// <summary>
        /// Selects the first <see cref="IKrlDeclaration"/> by type after parsing.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the declaration.
        /// </typeparam>
        /// <returns>
        /// The first declaration of type <typeparamref name="T"/>.
        /// </returns>
        public T Select<T>()
            where T : IKrlDeclaration
        {
            // Parses anew on each call, and First throws InvalidOperationException when no
            // declaration of type T exists.
            return ((IEnumerable)this.DoneInternal()).OfType<T>().First();
        }

        /// <inheritdoc cref="IDeclarationListBuilder" />
        /// <summary>
        /// Sets the error strategy to use while parsing
        /// </summary>
        /// <param name="strategy">
        /// The error strategy.
        /// </param>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        public DeclarationListBuilder<TD> WithErrorStrategy(ErrorStrategy strategy)
        {
            this.errorStrategy = strategy;
            return this;
        }

        /// <summary>
        /// Replaces the name of the declaration list with a provided one.
        /// </summary>
        /// <param name="name">
        /// The new name.
        /// </param>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        public DeclarationListBuilder<TD> WithName(string name)
        {
            this.name = name;
            return this;
        }

        /// <summary>
        /// Marks this declaration list to use/see the system resources like $SENSOR, $BASE.
        /// </summary>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        public DeclarationListBuilder<TD> WithOperates()
        {
            this.withOperate = true;
            return this;
        }

        /// <summary>
        /// Sets a the name of the specified file.
        /// </summary>
        /// <param name="datFilePath">
        /// The dat file path.
        /// </param>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        public DeclarationListBuilder<TD> WithPath(string datFilePath)
        {
            this.path = datFilePath;
            return this;
        }

        /// <inheritdoc cref="IDeclarationListBuilder" />
        /// <summary>
        /// Adds a statement to the list of statements to be added under the end of list line.
        /// </summary>
        /// <param name="statement">
        /// The statement.
        /// </param>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// A null <paramref name="statement"/> was provided.
        /// </exception>
        public DeclarationListBuilder<TD> WithStatement(string statement)
        {
            if (statement == null)
            {
                throw new ArgumentNullException(nameof(statement));
            }

            // Each statement becomes its own line in CreateCode, in the order it was added.
            this.statements.Add(statement);
            return this;
        }

        /// <inheritdoc cref="IDeclarationListBuilder" />
        /// <summary>
        /// Adds many statements to the list of statements to be added under the end of list line.
        /// </summary>
        /// <param name="statements">
        /// The statements.
        /// </param>
        /// <returns>
        /// The <see cref="DeclarationListBuilder{TD}" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// A null <paramref name="statements"/> was provided.
        /// </exception>
        public DeclarationListBuilder<TD> WithStatements(params string[] statements)
        {
            if (statements == null)
            {
                throw new ArgumentNullException(nameof(statements));
            }

            // Null elements inside the array are not checked and end up in the generated code as
            // empty lines.
            this.statements.AddRange(statements);
            return this;
        }

        private IDeclarationList Create()
        {
            // Same model setup as FromCode, so the only difference between the two is the code
            // that gets parsed.
            var model = this.modelFactory.GetOrCreateModel(this.errorStrategy, this.withOperate ? new SystemModulesProvider() : null);
            var modelPath = this.GetName() + ".dat";
            if (this.path != null)
            {
                modelPath = this.path;
                this.name = this.name ?? Path.GetFileNameWithoutExtension(modelPath);
            }

            // The code is regenerated from the current builder state on every call, so builder
            // changes made between calls show up in the next result.
            var module = model.Parse(modelPath, this.CreateCode());

            var defList = module.DeclarationList;
            return defList;
        }

        private string GetName()
        {
            return this.name ?? this.defaultName;
        }
    }
}
