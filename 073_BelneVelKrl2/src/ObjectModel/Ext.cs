/*
 * Represents an EXT declaration of an external program, written with the EXT prefix and dispatched
 * to visitors through VisitExternalProgram.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Ext : ExtBase, IKrlExternalProgram
    {
        /// <summary>
        /// Copies Id and Function and reparents both to the clone; Path is get-only, so the nested
        /// initializer sets the value of the ExtPath the constructor created.
        /// </summary>
        public override object Clone()
        {
            var clone = new Ext
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Path = { Value = Path.Value },
            };

            var childId = (Id)Id.Clone();
            childId.Parent = clone;

            var childFunction = (Function)Function.Clone();
            childFunction.Parent = clone;

            clone.Id = childId;
            clone.Function = childFunction;
            return clone;
        }

        protected override string GetPrefix(IFormatterContext context)
        {
            return "EXT";
        }

        /// <summary>
        ///     Accepts the <see cref="BelneVel.Krl2.Contracts.IStatementVisitor" />.
        /// </summary>
        /// <param name="visitor">The <see cref="BelneVel.Krl2.Contracts.IStatementVisitor" /> to accept.</param>
        /// <exception cref="System.ArgumentNullException">Occurs when visitor is null.</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));

            visitor.VisitExternalProgram(this);
        }
    }
}
