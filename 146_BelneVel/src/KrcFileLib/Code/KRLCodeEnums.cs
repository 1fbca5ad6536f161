namespace BelneVel.KrcFileLib.Code
{
	/// <summary>
	/// Binary operators of the robot language.
	/// </summary>
	public enum KRLCodeBinaryOperatorType : int
	{
		Equality			= 1,
		Inequality			= 2,
		LessThan			= 3,
		LessThanOrEqual		= 4,
		GreaterThan			= 5,
		GreaterThanOrEqual	= 6,
		BooleanOr			= 7,
		BitwiseOr			= 8,
		BooleanExOr			= 9,
		BitwiseExOr			= 10,
		BooleanAnd			= 11,
		BitwiseAnd			= 12,
		Add					= 13,
		Subtract			= 14,
		Multiply			= 15,
		Divide				= 16,
		Concatenation		= 17
	}

	/// <summary>
	/// Kinds of code elements.
	/// </summary>
	public enum KRLCodeTypes : int
	{
		/// <summary>
		/// Comment is 0, so a default-initialized value reads as Comment.
		/// </summary>
		Comment				= 0,
		Fold				= 1,
		FoldEnd				= 2,
		Header				= 3,
		Method				= 4,
		MethodEnd			= 5,
		TypeDefinition		= 6,
		VariableDeclaration	= 7,
		WhiteSpace			= 8,
		Expression			= 9,
		Assignment			= 10
	}

	/// <summary>
	/// Unary operators of the robot language.
	/// </summary>
	public enum KRLCodeUnaryOperatorType : int
	{
		Add			= 1,
		Subtract	= 2,
		BooleanNot	= 3,
		BitwiseNot	= 4
	}
}
