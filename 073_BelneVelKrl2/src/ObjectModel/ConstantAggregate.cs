using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical implementation of the <see cref="IKrlConstantAggregate" /> interface.
    /// </summary>
    /// <seealso cref="ConstantGeneric{T}" />
    /// <seealso cref="IKrlConstantAggregate" />
    internal class ConstantAggregate : ConstantGeneric<Aggregate>, IKrlConstantAggregate
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantAggregate" /> class.
        /// </summary>
        /// <param name="aggregate">The aggregate.</param>
        public ConstantAggregate(Aggregate aggregate) : base(aggregate)
        {
            // The aggregate is re-parented to this constant so that lookups through its parent
            // chain reach this node.
            aggregate.Parent = this;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantAggregate" /> class.
        /// </summary>
        public ConstantAggregate()
        {
        }

        /// <summary>
        /// Position is taken from the wrapped aggregate, so Value must be set before any position
        /// is read.
        /// </summary>
        public override int Column => Value.Column;
        public override int EndColumn => Value.EndColumn;
        public override int Line => Value.Line;


        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new ConstantAggregate
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            clone.Value = CloneProperty(clone, x => x.Value);

            return clone;
        }

        /// <summary>
        ///     Returns the <see cref="IKrlDataType" /> of the expression.
        /// </summary>
        /// <returns>The <see cref="IKrlDataType" />.</returns>
        /// <inheritdoc />
        public override IKrlDataType GetDataType()
        {
            if (HasModule)
            {
                // A struct declaration found through the module takes precedence over the type
                // stored on the aggregate.
                var strucDeclaration = Value.GetStrucDeclaration();

                if (strucDeclaration != null)
                {
                    return strucDeclaration.Type;
                }
            }

            if (Value.Type != null)
            {
                return Value.Type;
            }
            // When neither source gives a type, Unknown is returned rather than null.
            return DataType.Unknown;
        }

        /// <summary>
        ///     Returns the <see cref="IKrlConstant" /> value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <inheritdoc />
        public override object GetValue()
        {
            // The value is reported as its program text rather than as the aggregate object.
            return ToKrl();
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // A missing aggregate writes an empty string, but the position properties and
            // GetElements still read Value directly.
            if (Value == null)
            {
                return string.Empty;
            }

            return Value.ToKrl(context);
        }

        IKrlAggregate IKrlConstantAggregate.Value => Value;

        /// <summary>
        ///     Returns all direct subelements.
        /// </summary>
        /// <returns>The elements.</returns>
        /// <inheritdoc />
        public IEnumerable<IKrlNode> GetElements()
        {
            foreach (var aggregateComponentnt in Value.Components)
            {
                yield return aggregateComponentnt;
            }
        }
    }
}
