/*
 * An expression node that holds a parameter name, stored as given and read back through a
 * property.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLArgumentRefereneExpression : KRLExpression
	{
		private string parameterName;
#region Constructors for KRLArgumentRefereneExpression

		public KRLArgumentRefereneExpression(string parameterName)
		{
			this.parameterName = parameterName;
		}
#endregion

#region Public Properties for KRLArgumentRefereneExpression

		public string ParameterName
		{
			get
			{
				// A null name passed to the constructor reads back as an empty string instead of
				// null.
				if (parameterName != null)
				{
					return this.parameterName;
				}
				return string.Empty;
			}
		}
#endregion

	}
}
