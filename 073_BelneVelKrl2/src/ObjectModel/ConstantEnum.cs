using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical implementation of the <see cref="IKrlConstantEnum" /> interface.
    /// </summary>
    /// <seealso cref="ConstantGeneric{T}" />
    /// <seealso cref="IKrlConstantEnum" />
    internal class ConstantEnum : ConstantGeneric<string>, IKrlConstantEnum
    {
        public ConstantEnum()
        {
        }

        public ConstantEnum(string value) : base(value)
        {
        }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            return new ConstantEnum(Value)
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
        }

        /// <summary>
        /// Leaves room for one extra character, the '#' that ToKrl adds when Value lacks it; Value
        /// must not be null.
        /// </summary>
        public override int EndColumn => Column + 1 + Value.Length;


        /// <summary>
        ///     Returns the <see cref="IKrlDataType" /> of the expression.
        /// </summary>
        /// <returns>The <see cref="IKrlDataType" />.</returns>
        /// <inheritdoc />
        public override IKrlDataType GetDataType()
        {
            if (HasModule)
            {
                // The enum type is resolved through the module, so a constant without a module
                // always reports the placeholder type.
                var enumDeclaration = this.GetEnumDeclaration();
                if (enumDeclaration != null)
                {
                    return enumDeclaration.Type;
                }
            }

            // A new placeholder instance is created on every call.
            return new CustomDataType("UnknownEnum", KnownCustomTypes.Enum);
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // A value that already starts with '#' is written unchanged, so the prefix is never
            // doubled.
            if (Value.StartsWith("#"))
            {
                return Value;
            }
            return string.Format("#{0}", Value);
        }
    }
}
