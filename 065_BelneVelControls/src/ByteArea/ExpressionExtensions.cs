using System;
using System.Linq.Expressions;
using System.Reflection;

namespace BelneVel.Controls.ByteArea
{
	/// <summary>
	/// Reads the member a property expression such as () => Length names.
	/// </summary>
	internal static class ExpressionExtensions
	{
		public static MemberInfo GetMemberInfo<T>(this Expression<Func<T>> expression)
		{
			var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
			if (body is MemberExpression member)
				return member.Member;

			throw new ArgumentException("The expression does not name a member.", nameof(expression));
		}
	}
}
