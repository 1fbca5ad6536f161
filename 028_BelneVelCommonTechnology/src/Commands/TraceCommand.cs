/*
 * Exposes the TPBASIS "TRACE" command, whose code generation is delegated to a behaviour. That
 * behaviour is a TraceBehaviour unless another is supplied.
 */
using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    public class TraceCommand : TechnologyCommand
    {
        public override string Name { get; } = "TRACE";
        public override string TechnologyName { get; } = "TPBASIS";

        public TraceCommand([NotNull] ICodeGenerationBehaviour codeGenerationBehaviour)
            : base(codeGenerationBehaviour)
        {
        }

        /// <summary>
        /// The parameterless constructor uses the default TraceBehaviour.
        /// </summary>
        public TraceCommand() : this(new TraceBehaviour())
        {
            
        }
    }
}
