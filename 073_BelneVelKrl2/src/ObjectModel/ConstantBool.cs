using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical implementation of the <see cref="IKrlConstantBoolean" /> interface.
    /// </summary>
    /// <seealso cref="ConstantGeneric{T}" />
    /// <seealso cref="IKrlConstantBoolean" />
    internal class ConstantBool : ConstantGeneric<bool>, IKrlConstantBoolean
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantBool" /> class.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public ConstantBool(bool value) : base(value)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantBool" /> class.
        /// </summary>
        public ConstantBool() : base(false)
        {
        }

        /// <summary>
        /// The width of the literal is 4 for TRUE and 5 for FALSE.
        /// </summary>
        public override int EndColumn => Column + (Value ? 4 : 5);


        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // Boolean literals are written in upper case to match the keyword spelling.
            return Value ? "TRUE" : "FALSE";
        }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            // The computed EndColumn is copied into the clone, so the clone keeps this width even
            // if its value is changed later.
            return new ConstantBool(Value)
                   {
                       Line = Line,
                       Column = Column,
                       EndColumn = EndColumn,
                       ParsedToLine = ParsedToLine
                   };
        }

        /// <summary>
        ///     Returns the <see cref="IKrlDataType" /> of the expression.
        /// </summary>
        /// <returns>The <see cref="IKrlDataType" />.</returns>
        /// <inheritdoc />
        public override IKrlDataType GetDataType()
        {
            // The type is fixed and does not depend on the value.
            return BaseDataType.Bool;
        }
    }
}
