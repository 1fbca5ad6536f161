namespace BelneVel.Krl2.UnitTesting
{
    using Contracts;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides access to builders to construct new objects of the relevant types.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Create
    {
        /// <summary>
        /// Starts the creation of a model by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="ModelBuilder"/> object.
        /// </returns>
        public static ModelBuilder Model()
        {
            // Each call builds its own KrlModelFactory, so builders made by separate calls never
            // share a model factory.
            return new ModelBuilder(new KrlModelFactory());
        }

        /// <summary>
        /// Starts the creation of a module by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="ModuleBuilder"/> object.
        /// </returns>
        public static ModuleBuilder Module()
        {
            return new ModuleBuilder(new KrlModelFactory());
        }

        /// <summary>
        /// Starts the creation of a module with the specified path by calling the returned builder's methods.
        /// </summary>
        /// <param name="path">The module's path. Don't forget the .src and .dat extensions.</param>
        /// <returns>
        /// A new <see cref="ModuleBuilder"/> object.
        /// </returns>
        public static ModuleBuilder Module(string path)
        {
            // The path is handed straight to WithPath, so whatever that method checks applies here
            // as well.
            return new ModuleBuilder(new KrlModelFactory()).WithPath(path);
        }

        /// <summary>
        /// Starts the creation of a program by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="ProgramBuilder{TD}"/> object.
        /// </returns>
        public static ProgramBuilder<IKrlFunction> Program()
        {
            // A top-level program has no enclosing builder, so the parent is null and Return on
            // this builder yields null.
            return new ProgramBuilder<IKrlFunction>(new KrlModelFactory(), null);
        }

        /// <summary>
        /// Starts the creation of a function by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="FunctionBuilder{TD}"/> object.
        /// </returns>
        public static FunctionBuilder<IKrlFunction> Function()
        {
            // The parent is null for the same reason as in Program, so Return yields null.
            return new FunctionBuilder<IKrlFunction>(new KrlModelFactory(), null);
        }

        /// <summary>
        /// Starts the creation of a declaration list by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="DeclarationListBuilder{TD}"/> object.
        /// </returns>
        public static DeclarationListBuilder<IDeclarationList> DeclarationList()
        {
            // The parent is null, so Return yields null; use Done or Select to get the result
            // instead.
            return new DeclarationListBuilder<IDeclarationList>(new KrlModelFactory(), null);
        }

        /// <summary>
        /// Starts the creation of a source file by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="SourceFileBuilder"/> object.
        /// </returns>
        public static SourceFileBuilder SourceFile()
        {
            return new SourceFileBuilder();
        }

        /// <summary>
        /// Starts the creation of a source file by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="SourceFileBuilder" /> object.
        /// </returns>
        public static SourceFileBuilder SourceFile(bool withOperates)
        {
            // The flag is passed through unchanged; its effect belongs to SourceFileBuilder.
            return new SourceFileBuilder(withOperates);
        }

        /// <summary>
        /// Starts the creation of a source file by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="SourceFileBuilder"/> object.
        /// </returns>
        public static SourceFileBuilder SourceFile(IKrlNode node)
        {
            return new SourceFileBuilder(node);
        }
        
        /// <summary>
        /// Starts the creation of a dat file by calling the returned builder's methods.
        /// </summary>
        /// <returns>
        /// A new <see cref="DatFileBuilder"/> object.
        /// </returns>
        public static DatFileBuilder DatFile()
        {
            return new DatFileBuilder();
        }
    }
}
