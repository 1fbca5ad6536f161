using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical implementation of the <see cref="IKrlSwitchConstantId" /> interface.
    /// </summary>
    /// <seealso cref="SwitchId" />
    /// <seealso cref="IKrlSwitchConstantId" />
    internal class ConstantIdSwitchId : SwitchId, IKrlSwitchConstantId
    {
        public ConstantIdSwitchId(Id id)
        {
            Id = id;
        }

        private ConstantIdSwitchId()
        {
        }

        /// <summary>
        /// All position values come from Id, so Id must be set before any of them is read.
        /// </summary>
        public override int Column => Id.Column;
        public override int EndColumn => Id.EndColumn;

        /// <summary>
        ///     Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Id Id { get; private set; }


        public override int Line => Id.Line;
        public override int ParsedToLine => Id.ParsedToLine;

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new ConstantIdSwitchId()
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
            // The identifier is cloned with the new switch id as its owner.
            clone.Id = CloneProperty(clone, x => x.Id);
            return clone;
        }

        public IdReference GetIdReference()
        {
            // A new reference object is returned on each call and is parented to this node.
            return new IdReference(Id)
                   {
                       Module = Id.Module, 
                       Line = Id.Line,
                       Column = Id.Column,
                       Parent = this
                   };
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // This writes the identifier text only.
            return Id.ToKrl(context);
        }

        public IKrlIdentifier Identifier => Id;
    }
}
