/*
 * Wraps a movement behaviour as a command of the BasisTech technology, named after that
 * behaviour's motion keyword.
 */
namespace BelneVel.Common.Technology.Commands
{
    using System.Diagnostics.CodeAnalysis;

    using JetBrains.Annotations;

    using BelneVel.Common.Technology.Commands.Contracts;

    public class MovementCommand : TechnologyCommand
    {
        public MovementCommand([NotNull] IMovementBehaviour behaviour)
            : base(behaviour)
        {
        }

        public override string Name
        {
            get
            {
                // The cast relies on CodeGeneration holding the IMovementBehaviour passed to the
                // constructor.
                return ((IMovementBehaviour)this.CodeGeneration).Movement;
            }
        }

        public override string TechnologyName { get; } = "BasisTech";
    }
}
