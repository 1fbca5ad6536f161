/*
 * Represents one name/value pair inside an aggregate, written as the reference, a space, then the
 * constant. It finds its member type by asking the owning aggregate for its structure declaration
 * and looking up its own name there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Base class for any aggregate component. An aggregate components (a.k.a. aggregate member) basically consists
    ///     of an <see cref="IdReference" /> as well as an <see cref="IKrlConstant" />.
    /// </summary>
    internal class AggregateComponent : KrlElement, IKrlAggregateComponent, IConstantHolding, IMultiElementLine
    {
        #region Construction
        public AggregateComponent()
        {
        }

        /// <summary>
        /// Binds the component to its owning aggregate, which GetDataType needs; null is rejected.
        /// </summary>
        public AggregateComponent(IKrlAggregate aggregate)
        {
            Aggregate = aggregate ?? throw new ArgumentNullException(nameof(aggregate));
        }

        public AggregateComponent(IKrlAggregate aggregate, string name)
            : this(aggregate)
        {
            IdReference = new IdReference(new Id(name));
        }

        /// <summary>
        /// A ConstantString value gets index 0 added to the reference before the constant is
        /// stored.
        /// </summary>
        public AggregateComponent(IKrlAggregate aggregate, string name, IKrlConstant constant)
            : this(aggregate, name)
        {
            if (constant is ConstantString)
            {
                IdReference.AddIndex(0);
            }

            Constant = constant;
        }

        /// <summary>
        /// Leaves Aggregate unset, so GetDataType cannot be used until the internal setter assigns
        /// an owner. The string check here tests the IKrlConstantString interface rather than the
        /// ConstantString class.
        /// </summary>
        public AggregateComponent([NotNull] string name, IKrlConstant constant)
            : this()
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            IdReference = new IdReference(new Id(name));
            if (constant is IKrlConstantString)
            {
                IdReference.AddIndex(0);
            }

            Constant = constant;
        }
        #endregion

        /// <summary>
        ///     Constant representing the value of the member in the aggregate.
        /// </summary>
        public IKrlConstant Constant { get; set; }

        /// <summary>
        ///     A string representation of this aggregate component. This is the same string representation
        ///     as provided by <see cref="ToKrl()" /> so do not assume that this attribute represents the
        ///     identifying name of this aggregate component.
        /// </summary>
        public string Identifier
        {
            get { return IdReference.ToKrl(); }
        }

        public IKrlAggregate Aggregate { get; internal set; }

        public IKrlIdentifierReference Id
        {
            get { return IdReference; }
        }

        #region Overrides of KrlElement
        /// <summary>
        /// Deep-copies the constant and the reference and re-parents both copies to the clone. Both
        /// must be non-null, since they are cast and cloned without checks.
        /// </summary>
        public override object Clone()
        {
            AggregateComponent clone = new AggregateComponent
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            KrlElement constantClone = (KrlElement) Constant.Clone();
            constantClone.Parent = clone;
            clone.Constant = (IKrlConstant) constantClone;

            IdReference idReferenceClone = (IdReference) IdReference.Clone();
            idReferenceClone.Parent = clone;
            clone.IdReference = idReferenceClone;

            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var result = new StringBuilder();

            // Output is the reference text, one space, then the constant text.
            result.Append(IdReference.ToKrl(context));
            result.Append(" ");
            result.Append(Constant.ToKrl(context));

            return result.ToString();
        }
        #endregion

        /// <summary>
        /// Returns Unknown when the owning aggregate has no structure declaration or that
        /// declaration has no member named Name.
        /// </summary>
        public IKrlDataType GetDataType()
        {
            var strucDeclaration = Aggregate.GetStrucDeclaration();
            IKrlStrucMember member;
            if ((strucDeclaration != null) && strucDeclaration.TryGetMember(Name, out member))
            {
                return member.Type;
            }

            return DataType.Unknown;
        }

        /// <summary>
        ///     The identifying name of this aggregate component.
        /// </summary>
        public string Name
        {
            get { return IdReference.Name; }
        }

        /// <summary>
        /// Yields only the parts that are set, reference first, then constant.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            if (IdReference != null)
                yield return IdReference;

            if (Constant != null)
                yield return Constant;
        }

        public IdReference IdReference { get; set; }
    }
}
