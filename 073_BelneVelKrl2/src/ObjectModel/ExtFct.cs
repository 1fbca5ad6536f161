/*
 * Represents an EXTFCT declaration, which adds a return type written after the EXTFCT keyword and
 * listed ahead of the inherited elements.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// A <see cref="ExtFct"/> consists of an EXTFCT definition.
    /// </summary>
    internal class ExtFct : ExtBase, IKrlExternalFunction, IDataTypedItemInternal
    {
        /// <summary>
        /// Gets or sets the <see cref="BelneVel.Krl2.Contracts.IKrlDataType"/> of the function.
        /// </summary>
        public IKrlDataType Type { get; internal set; }

        /// <summary>
        /// Updates both this node's Type and the function's type; assigning Type through its
        /// internal setter leaves Function unchanged.
        /// </summary>
        public void SetType(IKrlDataType dataType)
        {
            Type = dataType;
            Function.SetType(dataType);
        }

        /// <summary>
        /// Copies the path value into the clone's constructor-made ExtPath and clones Id, Type and
        /// Function for the new parent.
        /// </summary>
        public override object Clone()
        {
            var clone = new ExtFct
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Path = { Value = Path.Value }
            };

            clone.Id = this.CloneProperty(clone, x => x.Id);
            clone.Type = this.CloneProperty(clone, x => x.Type);
            clone.Function = this.CloneProperty(clone, x => x.Function);

            return clone;
        }

        /// <summary>
        /// The return type comes first because it precedes the identifier in the written
        /// declaration.
        /// </summary>
        public override IEnumerable<IKrlNode> GetElements()
        {
            if (Type != null)
                yield return Type;

            foreach (var element in base.GetElements())
            {
                yield return element;
            }
        }

        /// <summary>
        /// Accepts the <see cref="BelneVel.Krl2.Contracts.IStatementVisitor"/>.
        /// </summary>
        /// <param name="visitor">The <see cref="BelneVel.Krl2.Contracts.IStatementVisitor"/> to accept.</param>
        /// <exception cref="System.ArgumentNullException">Occurs when visitor is null.</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));

            visitor.VisitExternalFunction(this);
        }

        /// <summary>
        /// Type must be set before ToKrl is called, since the prefix dereferences it.
        /// </summary>
        protected override string GetPrefix(IFormatterContext context)
        {
            return $"EXTFCT {Type.ToKrl(context)}";
        }
    }
}
