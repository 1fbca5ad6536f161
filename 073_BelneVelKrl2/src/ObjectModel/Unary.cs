/*
 * Models a unary expression: zero or more sign nodes followed by one negation node. Numeric
 * queries pass through to Negation and multiply the result by the product of the sign factors.
 * String, call, identifier, aggregate, boolean and enumeration queries refuse when any sign is
 * present. Position properties are read from the negation and the first sign, and their setters
 * throw away whatever is assigned. The sign list is created only when a sign is added. Reads
 * without signs use a shared empty array instead.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    [DebuggerDisplay("{ToKrl()}")]
    internal class Unary : KrlNode,
                           IKrlUnary,
                           IMultiElementLine
    {
        /// <summary>
        /// The signs field stays null until Signs is first accessed. A null list and an empty list
        /// both mean there are no signs.
        /// </summary>
        private IKrlNegation negation;
        private List<IKrlSign> signs;

        /// <summary>
        /// Negation is read without a null check, and the negation and signs are cast to their
        /// concrete classes. The position values in the initializer go to setters that ignore them,
        /// so the clone's position comes from its cloned negation and signs.
        /// </summary>
        public override object Clone()
        {
            var u = new Unary
            {
                Line = Line,
                Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine
            };

            var n = (Negation)Negation.Clone();
            n.Parent = u;
            u.Negation = n;

            foreach (var sign in GetSigns())
            {
                var clonedSign = (Sign)sign.Clone();
                clonedSign.Parent = u;
                u.Signs.Add(clonedSign);
            }

            return u;
        }

        /// <summary>
        /// When the literal equals int.MinValue, the sign product starts at -1, so signFactor is -1
        /// exactly when the signs multiply to +1. With one minus sign of factor -1, the result is
        /// -1 × -1 = 1 and the negation's value is returned unchanged. With no signs the result
        /// stays -1 and the method throws.
        /// </summary>
        public int GetConstantInteger()
        {
            if (Negation.Term is ConstantInteger integer
                && string.IsNullOrEmpty(integer.OutOfRangeValue))
            {
                if (integer.Value == int.MinValue)
                {
                    var signFactor = GetSignFactor(-1);
                    if (signFactor == -1)
                        throw new InvalidOperationException("Value is out of range.");

                    return signFactor * Negation.GetConstantInteger();
                }
                return GetSignFactor() * Negation.GetConstantInteger();
            }


            // A one-character string returns its character code: "A" gives 65. The signs are not
            // applied on this path.
            if (Negation.Term is ConstantString @string
                && @string.Value?.Length == 1)
            {
                return @string.Value[0];
            }

            throw new InvalidOperationException("Unary does not contain a constant integer value.");
        }

        public double GetConstantDouble()
        {
            return GetSignFactor() * Negation.GetConstantDouble();
        }

        /// <summary>
        /// A string value cannot carry a sign, so any sign makes this throw.
        /// </summary>
        public string GetConstantString()
        {
            if (HasSigns())
                throw new InvalidOperationException("Unary does not contain a constant string value.");

            return Negation.GetConstantString();
        }

        public IKrlIdentifierReference GetIdentifierReference()
        {
            if (HasSigns())
                throw new InvalidOperationException("Unary does not contain an identifier reference.");

            return Negation.GetIdentifierReference();
        }

        /// <summary>
        /// The numeric and boolean Is checks ignore signs. The other Is checks fail as soon as any
        /// sign is present.
        /// </summary>
        public bool IsConstantDouble()
        {
            return Negation.IsConstantDouble();
        }

        public bool IsCall()
        {
            return !HasSigns() && Negation.IsCall();
        }

        public bool IsConstantBoolean()
        {
            return Negation.IsConstantBoolean();
        }

        public bool IsConstantInteger()
        {
            return Negation.IsConstantInteger();
        }

        public bool IsConstantString()
        {
            return !HasSigns() && Negation.IsConstantString();
        }

        public bool IsConstantAggregate()
        {
            return !HasSigns() && Negation.IsConstantAggregate();
        }

        public bool IsIdentifierReference()
        {
            return !HasSigns() && Negation.IsIdentifierReference();
        }

        public bool TryGetConstantInteger(out int value)
        {
            // A bracketed term is evaluated on its own and the signs in front of it are then
            // applied.
            if (Negation.Term is EmbracedExpression expression)
            {
                if (!expression.TryGetConstantInteger(out value))
                    return false;

                value = GetSignFactor() * value;
                return true;
            }

            if (Negation.Term is ConstantInteger integer
                && string.IsNullOrEmpty(integer.OutOfRangeValue))
            {
                if (integer.Value == int.MinValue)
                {
                    // As in GetConstantInteger, a factor of -1 is out of range and reports false.
                    var signFactor = GetSignFactor(-1);
                    if (signFactor == -1)
                    {
                        value = 0;
                        return false;
                    }

                    value = signFactor * Negation.GetConstantInteger();
                    return true;
                }

                // Ordinary integer literals ask the negation for its value and scale it by the
                // sign product.
                if (Negation.TryGetConstantInteger(out value))
                {
                    value = GetSignFactor() * value;
                    return true;
                }

                return false;
            }

            // Any other term reports false. That includes a one-character string, even though
            // GetConstantInteger accepts one.
            value = 0;
            return false;
        }

        public bool TryGetConstantDouble(out double value)
        {
            if (Negation.TryGetConstantDouble(out value))
            {
                value = GetSignFactor() * value;
                return true;
            }

            return false;
        }

        public bool TryGetConstantString(out string value)
        {
            // As with the other non-numeric TryGet methods, any sign makes the attempt fail with a
            // default out value.
            if (HasSigns())
            {
                value = null;
                return false;
            }

            return Negation.TryGetConstantString(out value);
        }

        public bool TryGetConstantBoolean(out bool value)
        {
            if (HasSigns())
            {
                value = false;
                return false;
            }

            return Negation.TryGetConstantBoolean(out value);
        }

        public bool TryGetConstantEnumeration(out string value)
        {
            if (HasSigns())
            {
                value = null;
                return false;
            }

            return Negation.TryGetConstantEnumeration(out value);
        }

        public bool TryGetCall(out IKrlCall value)
        {
            if (HasSigns())
            {
                value = null;
                return false;
            }

            return Negation.TryGetCall(out value);
        }

        public bool TryGetIdentifierReference(out IKrlIdentifierReference value)
        {
            if (HasSigns())
            {
                value = null;
                return false;
            }

            return Negation.TryGetIdentifierReference(out value);
        }

        public bool TryGetAggregate(out IKrlAggregate value)
        {
            if (HasSigns())
            {
                value = null;
                return false;
            }

            return Negation.TryGetAggregate(out value);
        }

        public bool IsConstantEnumeration()
        {
            return !HasSigns() && Negation.IsConstantEnumeration();
        }

        /// <summary>
        /// Line and EndColumn come from Negation and throw if it is null. Module uses a
        /// null-conditional read instead and returns null.
        /// </summary>
        public override int EndColumn
        {
            get => Negation.EndColumn;
            internal set { }
        }

        public override int Line
        {
            get => Negation.Line;
            internal set { }
        }

        public override IKrlModule Module
        {
            get => this.Negation?.Module;
            internal set { }
        }

        /// <summary>
        /// ParsedToLine always equals Line, so a unary expression always counts as a single line.
        /// </summary>
        public override int ParsedToLine
        {
            get => Line;
            internal set { }
        }

        /// <summary>
        /// Each sign's text is joined with the negation's text, with no separator between them. If
        /// the sign renders as "-" and the negation as "X", the result is "-X".
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder();
            foreach (var sign in GetSigns())
                sb.Append(sign.ToKrl(context));

            if (negation != null)
                sb.Append(negation.ToKrl(context));

            return sb.ToString();
        }

        /// <summary>
        /// When signs exist, the column is the first sign's column. Otherwise it is the negation's
        /// column, or -1 when there is no negation.
        /// </summary>
        public override int Column
        {
            get
            {
                if (HasSigns())
                    return signs[0].Column;

                return Negation?.Column ?? -1;
            }
            internal set { }
        }

        public IKrlNegation Negation
        {
            get => negation;
            internal set => negation = value;
        }

        IReadOnlyList<IKrlSign> IKrlUnary.Signs => GetSigns();

        public IKrlDataType GetDataType()
        {
            if (negation != null)
            {
                return negation.GetDataType();
            }

            return DataType.Unknown;
        }

        public IKrlDataType GetDataType(IKrlDataType expectedType)
        {
            if (negation != null)
            {
                return negation.GetDataType(expectedType);
            }

            return DataType.Unknown;
        }

        public int GetSignFactor()
        {
            return GetSignFactor(1);
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            foreach (var s in this.GetSigns())
                yield return s;

            if (this.negation != null)
                yield return this.negation;
        }

        /// <summary>
        /// Signs is how signs are added, and Clone uses it too. It creates the list on first access
        /// with room for a single sign.
        /// </summary>
        internal List<IKrlSign> Signs => signs ?? (signs = new List<IKrlSign>(1));

        /// <summary>
        /// Multiplies the initial value by every sign's Factor. With initial 1, the factors -1 and
        /// -1 give 1, a single -1 gives -1, and no signs give 1.
        /// </summary>
        internal int GetSignFactor(int initial = 1)
        {
            var result = initial;
            foreach (var f in GetSigns().Select(s => s.Factor))
                result *= f;

            return result;
        }

        /// <summary>
        /// Returns the shared empty array when no list exists, so reading the signs never
        /// allocates.
        /// </summary>
        private IReadOnlyList<IKrlSign> GetSigns()
        {
            return signs ?? EmptySigns;
        }

        private bool HasSigns()
        {
            return signs?.Count > 0;
        }

        private static readonly IReadOnlyList<IKrlSign> EmptySigns = Array.Empty<IKrlSign>();
    }
}
