using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
	/// <summary>
	///     Represents a sign
	/// </summary>
	internal class Sign : KrlElement, IKrlSign
	{
		#region Constructors and Destructors

		/// <summary>
		///     Initializes a new instance of the <see cref="Sign" /> class
		///     with the given sign.
		/// </summary>
		public Sign(char value)
		{
			this.Value = value;
			// Any character other than '-' gives a factor of 1, so '+' yields 1.
			this.Factor = value == '-' ? -1 : 1;
		}

		#endregion

		#region Public Properties

		/// <summary>
		///     Gets the char value of the sign
		/// </summary>
		public char Value { get; private set; }

		/// <summary>
		///     Gets -1 if sign is '-', otherwise 1
		/// </summary>
		public int Factor { get; private set; }

		#endregion

		#region Public Methods and Operators

		/// <inheritdoc />
		public override string ToKrl(IFormatterContext context)
		{
			return Value.ToString();
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Cloning goes through the constructor so Factor is recomputed from Value.
			Sign signClone = new Sign(this.Value) {
				Line = this.Line,
				Column = this.Column,
				ParsedToLine = this.ParsedToLine,
				EndColumn = this.EndColumn
			};

			return signClone;
		}
		#endregion
	}
}
