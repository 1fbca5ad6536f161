using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// A command that presents tags or comments inside the codelist.
    /// </summary>
    public class CommentCommand : TechnologyCommand
    {
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name { get; } = "Comment";

        /// <summary>
        /// Gets the technology name of the command.
        /// </summary>
        /// <remarks>
        /// This is primarily needed for the download process.
        /// </remarks>
        public override string TechnologyName { get; } = "TPBASIS";

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentCommand"/> class.
        /// </summary>
        /// <param name="codeGenerationBehaviour">
        /// A specific behaviour for command parameter validation and code generation.
        /// </param>
        public CommentCommand([NotNull] ICodeGenerationBehaviour codeGenerationBehaviour)
            : base(codeGenerationBehaviour)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentCommand"/> class.
        /// </summary>
        public CommentCommand()
            : this(new CommentCodeGenerator())
        {
        }
    }
}
